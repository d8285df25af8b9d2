namespace reWASDCommon.Infrastructure.JSONModel
{
    /// <summary>
    /// Ids of the pressure-sensitive buttons in a 3.0 profile's analogButtons list (the
    /// GamepadButton values of those buttons): the DualShock 3 face buttons, the bumpers and the
    /// D-pad.
    /// </summary>
    public enum GamepadButtons : long
    {
        DS3Cross = 1,
        DS3Circle = 2,
        DS3Square = 3,
        DS3Triangle = 4,
        LB = 5,
        RB = 6,
        DPAD_Up = 33,
        DPAD_Down = 34,
        DPAD_Left = 35,
        DPAD_Right = 36
    }
}
