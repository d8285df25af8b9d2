/*
 * Opcodes of the small variable script that the macro compiler writes as bytes (opcode first,
 * operands after). The code gives no numbers for them: the values below are this program's own,
 * one distinct byte each, and no driver is present here to check them against.
 */
namespace reWASDCommon.Utils
{
    public enum Command : byte
    {
        end = 0,
        jump,
        varAssign,
        varEq,
        varMask,
        varOr,
        varXor,
        setVarLocalToNumber,
        setVarLocalToGlobal,
        setVarGlobalToLocal
    }
}
