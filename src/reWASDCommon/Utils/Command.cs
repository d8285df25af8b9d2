/*
 * Opcodes of the small variable script that the macro compiler writes as bytes (opcode first,
 * operands after). The values are the bytes the compiler's own raw-literal copies of the same
 * helpers write (MacroCompiler.12.2.cs beside MacroCompiler.ButtonIndexAndVarGlobal.cs): 0x96 loads a number into a
 * local, 0xC8/0xC9 copy a global into a local and back, 0xAE tests a local, and so on.
 */
namespace reWASDCommon.Utils
{
    public enum Command : byte
    {
        end = 0x00,
        jump = 0xAC,
        varAssign = 0x97,
        varEq = 0xAE,
        varMask = 0xD0,
        varOr = 0xCE,
        varXor = 0xCF,
        setVarLocalToNumber = 0x96,
        setVarLocalToGlobal = 0xC9,
        setVarGlobalToLocal = 0xC8
    }
}
