/*
 * Answers to a save prompt; None (0) is a separate value from Cancel.
 */
namespace reWASDCommon.Infrastructure.Enums
{
    public enum GameChangedResult
    {
        None,
        Save,
        DoNotSave,
        Cancel
    }
}
