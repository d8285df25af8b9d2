/*
 * Local variable registers of the engine's macro machine, named by number: VAR_LOCAL_n is
 * register n, the operand byte a macro step carries.
 */
namespace reWASDEngine
{
    public enum RegisterIndex : byte
    {
        VAR_LOCAL_32 = 32,
        VAR_LOCAL_49 = 49,
        VAR_LOCAL_50 = 50,
        VAR_LOCAL_51 = 51,
        VAR_LOCAL_52 = 52,
        VAR_LOCAL_53 = 53,
        VAR_LOCAL_54 = 54,
        VAR_LOCAL_55 = 55,
        VAR_LOCAL_56 = 56,
        VAR_LOCAL_57 = 57,
        VAR_LOCAL_170 = 170
    }
}
