/*
 * Gives every virtual stick, trigger, gyro, locked, flick-stick and touchpad variable slot a byte
 * constant, so macro code can write the slot number straight into its byte output. Global slots
 * are taken from GlobalVar and per-macro slots from LocalVar, while the four touchpad finger
 * coordinates are plain numbers. Several constants are aliases that hold the same slot under a
 * second name, so a write through either name reaches the same variable.
 */
namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        // The variable numbers the relative/absolute stick and touchpad macros write as bytes, by
        // the names MacroCompiler.VirtualStickVars.cs uses. Each is the GlobalVar or LocalVar slot of the same
        // meaning: "Up" is the X axis of a stick (the variable the Left/Right directions drive) and
        // "Down" its Y axis, as the older raw-number copies of these helpers show (13/14 for the
        // left stick's X/Y in their shorter GlobalVar, 105/110 for its local X/Y).

        private const byte s_varGlobalVirtualLeftStickAbsoluteX = (byte)GlobalVar.VirtualLeftStickAbsoluteAxisX;
        /// <summary>
        /// Each cast is a constant expression, so an enum slot above 255 fails the build instead of
        /// silently wrapping to a smaller byte.
        /// </summary>
        private const byte s_varGlobalVirtualLeftStickAbsoluteY = (byte)GlobalVar.VirtualLeftStickAbsoluteAxisY;
        private const byte s_varGlobalVirtualRightStickAbsoluteX = (byte)GlobalVar.VirtualRightStickAbsoluteAxisX;
        private const byte s_varGlobalVirtualRightStickAbsoluteY = (byte)GlobalVar.VirtualRightStickAbsoluteAxisY;
        /// <summary>
        /// Trigger1 is the left trigger and Trigger2 the right one; each trigger has a single
        /// absolute axis, so it gets one slot.
        /// </summary>
        private const byte s_varGlobalVirtualTrigger1Absolute = (byte)GlobalVar.VirtualLeftTriggerAbsoluteAxis;
        private const byte s_varGlobalVirtualTrigger2Absolute = (byte)GlobalVar.VirtualRightTriggerAbsoluteAxis;

        private const byte s_varGlobalVirtualLeftStickRelativeX = (byte)GlobalVar.VirtualLeftStickRelativeAxisX;
        private const byte s_varGlobalVirtualLeftStickRelativeY = (byte)GlobalVar.VirtualLeftStickRelativeAxisY;
        private const byte s_varGlobalVirtualRightStickRelativeX = (byte)GlobalVar.VirtualRightStickRelativeAxisX;
        private const byte s_varGlobalVirtualRightStickRelativeY = (byte)GlobalVar.VirtualRightStickRelativeAxisY;
        /// <summary>
        /// These four hold exactly the same slots as the X/Y constants just above. Code that uses
        /// the Up/Down names and code that uses the X/Y names therefore read and write the same
        /// variables.
        /// </summary>
        private const byte s_varGlobalVirtualLeftStickRelativeUp = (byte)GlobalVar.VirtualLeftStickRelativeAxisX;
        private const byte s_varGlobalVirtualLeftStickRelativeDown = (byte)GlobalVar.VirtualLeftStickRelativeAxisY;
        private const byte s_varGlobalVirtualRightStickRelativeUp = (byte)GlobalVar.VirtualRightStickRelativeAxisX;
        private const byte s_varGlobalVirtualRightStickRelativeDown = (byte)GlobalVar.VirtualRightStickRelativeAxisY;
        private const byte s_varGlobalVirtualLeftTriggerRelative = (byte)GlobalVar.VirtualLeftTriggerRelativeAxis;
        private const byte s_varGlobalVirtualRightTriggerRelative = (byte)GlobalVar.VirtualRightTriggerRelativeAxis;
        /// <summary>
        /// These repeat the left and right trigger relative slots under the numbered names that the
        /// absolute and gyro groups use, so both naming schemes lead to one variable.
        /// </summary>
        private const byte s_varGlobalVirtualTrigger1Relative = (byte)GlobalVar.VirtualLeftTriggerRelativeAxis;
        private const byte s_varGlobalVirtualTrigger2Relative = (byte)GlobalVar.VirtualRightTriggerRelativeAxis;

        /// <summary>
        /// Gyro-driven relative movement has its own slots, apart from the plain relative axes, for
        /// each stick axis and each trigger.
        /// </summary>
        private const byte s_varGlobalVirtualLeftStickGyroRelativeX = (byte)GlobalVar.VirtualLeftStickGyroRelativeAxisX;
        private const byte s_varGlobalVirtualLeftStickGyroRelativeY = (byte)GlobalVar.VirtualLeftStickGyroRelativeAxisY;
        private const byte s_varGlobalVirtualRightStickGyroRelativeX = (byte)GlobalVar.VirtualRightStickGyroRelativeAxisX;
        private const byte s_varGlobalVirtualRightStickGyroRelativeY = (byte)GlobalVar.VirtualRightStickGyroRelativeAxisY;
        private const byte s_varGlobalVirtualTrigger1GyroRelative = (byte)GlobalVar.VirtualLeftTriggerGyroRelativeAxis;
        private const byte s_varGlobalVirtualTrigger2GyroRelative = (byte)GlobalVar.VirtualRightTriggerGyroRelativeAxis;

        /// <summary>
        /// The locked variants follow the same Up-means-X, Down-means-Y naming and point at the
        /// Locked members of GlobalVar.
        /// </summary>
        private const byte s_varGlobalVirtualLeftStickLockedUp = (byte)GlobalVar.LockedVirtualLeftStickRelativeAxisX;
        private const byte s_varGlobalVirtualLeftStickLockedDown = (byte)GlobalVar.LockedVirtualLeftStickRelativeAxisY;
        private const byte s_varGlobalVirtualRightStickLockedUp = (byte)GlobalVar.LockedVirtualRightStickRelativeAxisX;
        private const byte s_varGlobalVirtualRightStickLockedDown = (byte)GlobalVar.LockedVirtualRightStickRelativeAxisY;
        private const byte s_varGlobalVirtualLeftTriggerLocked = (byte)GlobalVar.LockedVirtualLeftTriggerRelativeAxis;
        private const byte s_varGlobalVirtualRightTriggerLocked = (byte)GlobalVar.LockedVirtualRightTriggerRelativeAxis;

        /// <summary>
        /// The numeric suffix follows the source order: 0 left stick, 1 right stick, 2 additional
        /// stick, 3 first trackpad, 4 second trackpad. Code that picks a flick-stick slot by index
        /// depends on this order.
        /// </summary>
        private const byte s_varGlobalFlickStick0 = (byte)GlobalVar.LeftStickFlickStick;
        private const byte s_varGlobalFlickStick1 = (byte)GlobalVar.RightStickFlickStick;
        private const byte s_varGlobalFlickStick2 = (byte)GlobalVar.AdditionalStickFlickStick;
        private const byte s_varGlobalFlickStick3 = (byte)GlobalVar.Trackpad1FlickStick;
        private const byte s_varGlobalFlickStick4 = (byte)GlobalVar.Trackpad2FlickStick;

        /// <summary>
        /// These are per-macro counterparts of the global relative axes. The trigger ones carry
        /// "Up" in their names, yet each still names the trigger's single axis.
        /// </summary>
        private const byte s_varLocalVirtualLeftStickRelativeUp = (byte)LocalVar.VirtualLeftStickRelativeAxisXLocal;
        private const byte s_varLocalVirtualLeftStickRelativeDown = (byte)LocalVar.VirtualLeftStickRelativeAxisYLocal;
        private const byte s_varLocalVirtualRightStickRelativeUp = (byte)LocalVar.VirtualRightStickRelativeAxisXLocal;
        private const byte s_varLocalVirtualRightStickRelativeDown = (byte)LocalVar.VirtualRightStickRelativeAxisYLocal;
        private const byte s_varLocalVirtualLeftTriggerRelativeUp = (byte)LocalVar.VirtualLeftTriggerRelativeAxisLocal;
        private const byte s_varLocalVirtualRightTriggerRelativeUp = (byte)LocalVar.VirtualRightTriggerRelativeAxisLocal;

        /// <summary>
        /// Each relative axis has four helper slots: Restore, Overflow, Lack and Temp. An
        /// unprefixed name such as Restore belongs to the X axis. The same name with "Up" belongs
        /// to the Y axis, except that the Y axis Temp slot is called InvertedTemp.
        /// </summary>
        private const byte s_varVirtualLeftStickRelativeRestore = (byte)LocalVar.VirtualLeftStickRelativeAxisXRestore;
        private const byte s_varVirtualLeftStickRelativeOverflow = (byte)LocalVar.VirtualLeftStickRelativeAxisXOverflow;
        private const byte s_varVirtualLeftStickRelativeLack = (byte)LocalVar.VirtualLeftStickRelativeAxisXLack;
        private const byte s_varVirtualLeftStickRelativeTemp = (byte)LocalVar.VirtualLeftStickRelativeAxisXTemp;
        private const byte s_varVirtualLeftStickRelativeUpRestore = (byte)LocalVar.VirtualLeftStickRelativeAxisYRestore;
        private const byte s_varVirtualLeftStickRelativeUpOverflow = (byte)LocalVar.VirtualLeftStickRelativeAxisYOverflow;
        private const byte s_varVirtualLeftStickRelativeUpLack = (byte)LocalVar.VirtualLeftStickRelativeAxisYLack;
        private const byte s_varVirtualLeftStickRelativeInvertedTemp = (byte)LocalVar.VirtualLeftStickRelativeAxisYTemp;
        /// <summary>
        /// The right stick uses the same four-slot layout and naming as the left stick above.
        /// </summary>
        private const byte s_varVirtualRightStickRelativeRestore = (byte)LocalVar.VirtualRightStickRelativeAxisXRestore;
        private const byte s_varVirtualRightStickRelativeOverflow = (byte)LocalVar.VirtualRightStickRelativeAxisXOverflow;
        private const byte s_varVirtualRightStickRelativeLack = (byte)LocalVar.VirtualRightStickRelativeAxisXLack;
        private const byte s_varVirtualRightStickRelativeTemp = (byte)LocalVar.VirtualRightStickRelativeAxisXTemp;
        private const byte s_varVirtualRightStickRelativeUpRestore = (byte)LocalVar.VirtualRightStickRelativeAxisYRestore;
        private const byte s_varVirtualRightStickRelativeUpOverflow = (byte)LocalVar.VirtualRightStickRelativeAxisYOverflow;
        private const byte s_varVirtualRightStickRelativeUpLack = (byte)LocalVar.VirtualRightStickRelativeAxisYLack;
        private const byte s_varVirtualRightStickRelativeInvertedTemp = (byte)LocalVar.VirtualRightStickRelativeAxisYTemp;
        /// <summary>
        /// Each trigger has one axis, so it gets a single Restore/Overflow/Lack/Temp set with no Up
        /// variants.
        /// </summary>
        private const byte s_varVirtualLeftTriggerRelativeRestore = (byte)LocalVar.VirtualLeftTriggerRelativeAxisRestore;
        private const byte s_varVirtualLeftTriggerRelativeOverflow = (byte)LocalVar.VirtualLeftTriggerRelativeAxisOverflow;
        private const byte s_varVirtualLeftTriggerRelativeLack = (byte)LocalVar.VirtualLeftTriggerRelativeAxisLack;
        private const byte s_varVirtualLeftTriggerRelativeTemp = (byte)LocalVar.VirtualLeftTriggerRelativeAxisTemp;
        private const byte s_varVirtualRightTriggerRelativeRestore = (byte)LocalVar.VirtualRightTriggerRelativeAxisRestore;
        private const byte s_varVirtualRightTriggerRelativeOverflow = (byte)LocalVar.VirtualRightTriggerRelativeAxisOverflow;
        private const byte s_varVirtualRightTriggerRelativeLack = (byte)LocalVar.VirtualRightTriggerRelativeAxisLack;
        private const byte s_varVirtualRightTriggerRelativeTemp = (byte)LocalVar.VirtualRightTriggerRelativeAxisTemp;

        /// <summary>
        /// These are per-macro locked slots, named the same way as the global locked group.
        /// </summary>
        private const byte s_varLocalVirtualLeftStickLockedUp = (byte)LocalVar.LockedVirtualLeftStickRelativeAxisXLocal;
        private const byte s_varLocalVirtualLeftStickLockedDown = (byte)LocalVar.LockedVirtualLeftStickRelativeAxisYLocal;
        private const byte s_varLocalVirtualRightStickLockedUp = (byte)LocalVar.LockedVirtualRightStickRelativeAxisXLocal;
        private const byte s_varLocalVirtualRightStickLockedDown = (byte)LocalVar.LockedVirtualRightStickRelativeAxisYLocal;
        private const byte s_varLocalVirtualLeftTriggerLocked = (byte)LocalVar.LockedVirtualLeftTriggerRelativeAxisLocal;
        private const byte s_varLocalVirtualRightTriggerLocked = (byte)LocalVar.LockedVirtualRightTriggerRelativeAxisLocal;

        /// <summary>
        /// These are per-macro absolute slots, one for each axis the global absolute group covers,
        /// with the same Trigger1/Trigger2 meaning.
        /// </summary>
        private const byte s_varLocalVirtualLeftStickAbsoluteX = (byte)LocalVar.VirtualLeftStickAbsoluteAxisXLocal;
        private const byte s_varLocalVirtualLeftStickAbsoluteY = (byte)LocalVar.VirtualLeftStickAbsoluteAxisYLocal;
        private const byte s_varLocalVirtualRightStickAbsoluteX = (byte)LocalVar.VirtualRightStickAbsoluteAxisXLocal;
        private const byte s_varLocalVirtualRightStickAbsoluteY = (byte)LocalVar.VirtualRightStickAbsoluteAxisYLocal;
        private const byte s_varLocalVirtualTrigger1Absolute = (byte)LocalVar.VirtualLeftTriggerAbsoluteAxisLocal;
        private const byte s_varLocalVirtualTrigger2Absolute = (byte)LocalVar.VirtualRightTriggerAbsoluteAxisLocal;

        // The touchpad finger coordinates sit past the named per-macro slots (LocalVar.LastIndex
        // is 156), at the numbers the older copy of these helpers writes.
        private const byte s_varToucpadFinger01XCoord = 157;
        /// <summary>
        /// Each finger's X and Y sit next to each other: finger 1 uses 157 and 158, finger 2 uses
        /// 159 and 160. Being literals, these numbers do not move if LocalVar changes, so they stay
        /// clear of the named slots only while its last index stays below 157.
        /// </summary>
        private const byte s_varTouchpadFinger01YCoord = 158;
        private const byte s_varToucpadFinger02XCoord = 159;
        private const byte s_varTouchpadFinger02YCoord = 160;
    }
}
