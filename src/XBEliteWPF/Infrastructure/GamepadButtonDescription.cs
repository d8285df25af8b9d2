/*
 * Keeps one shared table of controller input descriptions. Each entry pairs a GamepadButton with a
 * display name, a byte sort position and a shift-modifier flag. There are three ways into the
 * table: fixed array positions behind the named static accessors, a Button-keyed dictionary built
 * lazily from the same array, and GetPressedButtons, which turns a 64-bit pressed mask plus an
 * extra button list into descriptions. The accessors read the array on every call, but the
 * dictionary copies it once on first use, so the array must be final before anything first reads
 * the dictionary. Names pass through the optional CustomFriendlyName hook on every read, while
 * equality and hashing look only at Button and IndexForSorting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using XBEliteWPF.Utils.Extensions;
using BelsaZo;
using reWASDCommon.Infrastructure.Enums;
using reWASDProtocol.Infrastructure.Enums;
using JalraLia.NET.Base.Localization;
using XBEliteWPF.Utils.XBUtilModel;

namespace XBEliteWPF.Infrastructure
{
    /// <summary>
    /// Only the members marked JsonProperty are serialized: FriendlyName, Button, ShiftModifierAble
    /// and IndexForSorting. Static members and _nameLocalizable are never written. When reading,
    /// Newtonsoft.Json creates the instance through the public parameterless constructor and then
    /// assigns these properties, so a FriendlyName read from JSON lands in the stored name through
    /// the setter.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class GamepadButtonDescription
    {
        /// <summary>
        /// Signature of the hook kept in CustomFriendlyName. It receives the description being
        /// named and returns the text to show; a null or empty return makes FriendlyName fall back
        /// to the stored name.
        /// </summary>
        public delegate string CustomFriendlyNameFunc(GamepadButtonDescription button);

        /// <summary>
        /// Positions in this array are part of its contract. The named accessors below read fixed
        /// indexes, for example NotSelected at 61, Unmapped at 63 and AdditionalStickUp at 217, so
        /// inserting, removing or reordering any entry, blank ones included, shifts every accessor
        /// after that point. Blank entries built with the parameterless constructor hold BTN_EMPTY,
        /// sort index 0, no shift flag and a null name. String arguments pick the string
        /// constructor, and Localizable arguments pick the ILocalizable one, whose text is captured
        /// once while this static array is built.
        /// </summary>
        public static GamepadButtonDescription[] GAMEPAD_BUTTON_DESCRIPTIONS = new GamepadButtonDescription[]
        {
            new GamepadButtonDescription(GamepadButton.BUTTON_1, "A", 1, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_2, "B", 2, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_3, "X", 3, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_4, "Y", 4, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_5, new Localizable(11051), 5, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_6, new Localizable(11052), 6, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_7, new Localizable(11046), 16, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_8, new Localizable(11045), 15, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_9, new Localizable(11055), 7, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_10, new Localizable(11056), 8, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_11, new Localizable(11154), 29),
            new GamepadButtonDescription(GamepadButton.BTN_CONNECT, new Localizable(11044), 0),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_UPPER_PADDLE, new Localizable(11057), 51, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_UPPER_PADDLE, new Localizable(11059), 52, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_LOWER_PADDLE, new Localizable(11058), 53, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_LOWER_PADDLE, new Localizable(11060), 54, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_UP, "Gyro up", 15),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_DOWN, "Gyro down", 16),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_LEFT, "Gyro left", 17),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_RIGHT, "Gyro right", 18),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_LOW, "Gyroscope low", 21),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_MED, "Gyroscope med", 22),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_HIGH, "Gyroscope high", 23),
            new GamepadButtonDescription(),
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_UP, new Localizable(11047), 11, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_DOWN, new Localizable(11048), 12, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_LEFT, new Localizable(11049), 13, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_RIGHT, new Localizable(11050), 14, shiftModifierAble: true),
            new GamepadButtonDescription(),
            new GamepadButtonDescription(),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_LEAN_LEFT, "Gyro lean left", 19),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_LEAN_RIGHT, "Gyro lean right", 20),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_UP, new Localizable(11064)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_DOWN, new Localizable(11065)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_LEFT, new Localizable(11066)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT, new Localizable(11067)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_UP, new Localizable(11064)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN, new Localizable(11065)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT, new Localizable(11066)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, new Localizable(11067)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_TRIGGER_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_TRIGGER_MED, new Localizable(11068)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_TRIGGER_HIGH, new Localizable(11069)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_TRIGGER, new Localizable(11053), 9, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_TRIGGER_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_TRIGGER_MED, new Localizable(11068)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new Localizable(11069)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_TRIGGER, new Localizable(11054), 10, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_12, "Touchpad Click", 30, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_13, "Assistant", 31, shiftModifierAble: true),
            new GamepadButtonDescription(),
            new GamepadButtonDescription(),
            new GamepadButtonDescription(),
            new GamepadButtonDescription(),
            new GamepadButtonDescription(),
            new GamepadButtonDescription(GamepadButton.BTN_NOT_SELECTED, "Not selected", 190, shiftModifierAble: true),
            new GamepadButtonDescription(),
            new GamepadButtonDescription(GamepadButton.BTN_EMPTY, new Localizable(11112), byte.MaxValue),
            new GamepadButtonDescription(),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_UP, new Localizable(11064)),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_DOWN, new Localizable(11065)),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_LEFT, new Localizable(11066)),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_RIGHT, new Localizable(11067)),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_TOUCHPAD_TAP_LEFT, new Localizable(11250), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TOUCHPAD_TAP_RIGHT, new Localizable(11251), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TOUCHPAD_TAP_CENTER, new Localizable(11252), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TOUCHPAD_MULTI_TAP, new Localizable(11253), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TOUCHPAD_ZOOM_IN, new Localizable(11254), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TOUCHPAD_ZOOM_OUT, new Localizable(11255), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP, new Localizable(11256), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN, new Localizable(11257), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT, new Localizable(11258), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT, new Localizable(11259), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP, new Localizable(11260), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN, new Localizable(11261), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT, new Localizable(11262), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT, new Localizable(11263), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_UP, new Localizable(11927), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_DOWN, new Localizable(11928), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_LEFT, new Localizable(11929), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_RIGHT, new Localizable(11930), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_UP_LEFT, new Localizable(11890), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_UP_RIGHT, new Localizable(11889), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_DOWN_LEFT, new Localizable(11892), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_DOWN_RIGHT, new Localizable(11891), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_CLICK, new Localizable(11931), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_2_UP, new Localizable(11933), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_2_DOWN, new Localizable(11934), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_2_LEFT, new Localizable(11935), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_2_RIGHT, new Localizable(11936), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_2_UP_LEFT, new Localizable(11890), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_2_UP_RIGHT, new Localizable(11889), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_2_DOWN_LEFT, new Localizable(11892), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_2_DOWN_RIGHT, new Localizable(11891), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_2_CLICK, new Localizable(11937), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_HIGH_UP, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_HIGH_DOWN, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_HIGH_LEFT, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_HIGH_RIGHT, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_LOW_UP, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_LOW_DOWN, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_LOW_LEFT, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_LOW_RIGHT, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_MED_UP, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_MED_DOWN, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_MED_LEFT, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_MED_RIGHT, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_UP, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_DOWN, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_LEFT, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_RIGHT, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_UP, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_DOWN, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_LEFT, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_RIGHT, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_MED_UP, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_MED_DOWN, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_MED_LEFT, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_MED_RIGHT, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_UP, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_DOWN, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_LEFT, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_RIGHT, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_LOW_UP, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_LOW_DOWN, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_LOW_LEFT, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_LOW_RIGHT, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_MED_UP, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_MED_DOWN, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_MED_LEFT, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_MED_RIGHT, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_HIGH_UP, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_HIGH_DOWN, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_HIGH_LEFT, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_HIGH_RIGHT, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_LEAN_LOW_LEFT, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_LEAN_LOW_RIGHT, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_LEAN_MED_LEFT, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_LEAN_MED_RIGHT, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_LEAN_HIGH_LEFT, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_GYRO_TILT_LEAN_HIGH_RIGHT, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_TAP, new Localizable(11932), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_2_TAP, new Localizable(11938), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_VIRTUAL_TOUCHPAD_UP, "BTN_VIRTUAL_TOUCHPAD_UP", 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_VIRTUAL_TOUCHPAD_DOWN, "BTN_VIRTUAL_TOUCHPAD_DOWN", 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_VIRTUAL_TOUCHPAD_LEFT, "BTN_VIRTUAL_TOUCHPAD_LEFT", 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_VIRTUAL_TOUCHPAD_RIGHT, "BTN_VIRTUAL_TOUCHPAD_RIGHT", 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_TRIGGER_FULL_PULL, new Localizable(11957), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_TRIGGER_FULL_PULL, new Localizable(11958), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_SCROLL_UP, new Localizable(11754), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_SCROLL_DOWN, new Localizable(11753), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_SCROLL_LEFT, new Localizable(11751), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_MOUSE_SCROLL_RIGHT, new Localizable(11752), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_UP_LEFT, new Localizable(11890)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_UP_RIGHT, new Localizable(11889)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_LEFT, new Localizable(11892)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_RIGHT, new Localizable(11891)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_UP_LEFT, new Localizable(11890)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_UP_RIGHT, new Localizable(11889)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_LEFT, new Localizable(11892)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_RIGHT, new Localizable(11891)),
            new GamepadButtonDescription(GamepadButton.BUTTON_14, "Button 14", 0, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_15, "Button 15", 0, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_16, "Button 16", 0, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_17, "Button 17", 0, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_18, "Button 18", 0, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_19, "Button 19", 0, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_20, "Button 20", 0, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_21, "Button 21", 0, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_22, "Button 22", 0, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_23, "Button 23", 0, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_24, "Button 24", 0, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_25, "Button 25", 0, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_26, "Button 26", 0, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BUTTON_27, "Button 27", 0, shiftModifierAble: true),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_BUMPER_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_BUMPER_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_LEFT_BUMPER_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_BUMPER_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_BUMPER_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_RIGHT_BUMPER_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_CROSS_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_CROSS_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_CROSS_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_TRIANGLE_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_TRIANGLE_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_TRIANGLE_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_CIRCLE_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_CIRCLE_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_CIRCLE_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_SQUARE_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_SQUARE_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_SQUARE_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_UP_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_UP_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_UP_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_DOWN_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_DOWN_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_DOWN_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_LEFT_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_LEFT_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_LEFT_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_RIGHT_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_RIGHT_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_DPAD_RIGHT_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_UP, new Localizable(11064)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_DOWN, new Localizable(11065)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_LEFT, new Localizable(11066)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_RIGHT, new Localizable(11067)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_UP_LEFT, new Localizable(11890)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_UP_RIGHT, new Localizable(11889)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_DOWN_LEFT, new Localizable(11892)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_DOWN_RIGHT, new Localizable(11891)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_LOW_UP, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_LOW_DOWN, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_LOW_LEFT, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_LOW_RIGHT, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_MED_UP, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_MED_DOWN, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_MED_LEFT, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_MED_RIGHT, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_HIGH_UP, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_HIGH_DOWN, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_HIGH_LEFT, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_THUMBSTICK_3_HIGH_RIGHT, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_PRESSURE_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_PRESSURE_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_PRESSURE_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_2_PRESSURE_LOW, new Localizable(11061)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_2_PRESSURE_MED, new Localizable(11062)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_2_PRESSURE_HIGH, new Localizable(11063)),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_1_PRESSURE, "Left Trackpad Pressure"),
            new GamepadButtonDescription(GamepadButton.BTN_TRACKPAD_2_PRESSURE, "Right Trackpad Pressure"),
            new GamepadButtonDescription(GamepadButton.BTN_TILT_UP, new Localizable(12790), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TILT_DOWN, new Localizable(12791), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TILT_LEFT, new Localizable(12793), 0, shiftModifierAble: false),
            new GamepadButtonDescription(GamepadButton.BTN_TILT_RIGHT, new Localizable(12792), 0, shiftModifierAble: false)
        };

        /// <summary>
        /// Button-keyed cache filled by GamepadButtonDescriptionDictionary on first read; while it
        /// is null, the next read rebuilds it from the array. Because the field is public and
        /// writable, assigning null forces a rebuild and assigning another dictionary changes every
        /// lookup made through FindGamepadButtonDescriptionByGamepadButton.
        /// </summary>
        public static Dictionary<GamepadButton, GamepadButtonDescription> _gamepadButtonDescriptionDictionary = null;
        /// <summary>
        /// Stored name. FriendlyName returns it only when no hook is set or the hook yields null or
        /// empty. Instances built through the parameterless or three-value constructor leave it
        /// null.
        /// </summary>
        private string _friendlyName;

        /// <summary>
        /// Backing value for Button; GetHashCode reads it directly rather than through the
        /// property.
        /// </summary>
        private GamepadButton _button;

        /// <summary>
        /// Set only by the ILocalizable constructor, alongside the string its ToString produced at
        /// that moment. FriendlyName keeps returning that captured string and does not consult this
        /// object again.
        /// </summary>
        private ILocalizable _nameLocalizable;

        /// <summary>
        /// One hook shared by every instance, table entries included. Setting it changes
        /// FriendlyName, and therefore the serialized FriendlyName, for all descriptions at once;
        /// null turns it off.
        /// </summary>
        public static CustomFriendlyNameFunc CustomFriendlyName { get; set; }

        [JsonProperty("FriendlyName")]
        public string FriendlyName
        {
            get
            {
                // The hook runs on every read and its result is not cached. For example, with a
                // hook that returns "Jump" for BUTTON_1 and null otherwise, Button1 reads "Jump"
                // while Button2 still reads "B".
                if (CustomFriendlyName != null)
                {
                    string text = CustomFriendlyName(this);
                    // An empty string counts as no answer, so a hook cannot blank out a name; it
                    // can only replace it with non-empty text.
                    if (!string.IsNullOrEmpty(text))
                    {
                        return text;
                    }
                }
                // Reached with no hook or an empty hook result; may be null for blank entries.
                return _friendlyName;
            }
            set
            {
                // Assignments change only the stored name. While the hook returns non-empty text
                // for this instance, a value set here stays hidden from readers and from
                // serialization.
                if (_friendlyName != value)
                {
                    _friendlyName = value;
                }
            }
        }

        /// <summary>
        /// Identity key of a description: it keys the dictionary, takes part in Equals and
        /// GetHashCode, and is what GetPressedButtons compares against BTN_EMPTY. Changing it on a
        /// table entry after the dictionary is built leaves that entry filed under its old key.
        /// </summary>
        [JsonProperty("Button")]
        public GamepadButton Button
        {
            get
            {
                return _button;
            }
            set
            {
                if (_button != value)
                {
                    _button = value;
                }
            }
        }

        /// <summary>
        /// In the table this is true for BUTTON_1 to BUTTON_10, BUTTON_12 to BUTTON_27, the four
        /// paddles, the four D-pad directions, BTN_LEFT_TRIGGER, BTN_RIGHT_TRIGGER and
        /// BTN_NOT_SELECTED, and false for every other entry, including BUTTON_11 and BTN_CONNECT.
        /// </summary>
        [JsonProperty("ShiftModifierAble")]
        public bool ShiftModifierAble { get; set; }

        /// <summary>
        /// Byte ordering position, 0 to 255. Many table entries leave it 0, and BTN_EMPTY's named
        /// entry uses byte.MaxValue. It also takes part in Equals and GetHashCode, so two
        /// descriptions with the same Button but different sort positions are unequal.
        /// </summary>
        [JsonProperty("IndexForSorting")]
        public byte IndexForSorting { get; set; }

        /// <summary>
        /// Every other constructor chains here, so all instances set their three values through the
        /// property setters and start with a null name. A call with an integer constant as the
        /// second argument, such as (btn, 5), binds here because the constant converts to byte but
        /// not to string or ILocalizable.
        /// </summary>
        public GamepadButtonDescription(GamepadButton btn = GamepadButton.BTN_EMPTY, byte sortIndex = 0, bool shiftModifierAble = false)
        {
            Button = btn;
            ShiftModifierAble = shiftModifierAble;
            IndexForSorting = sortIndex;
        }

        public GamepadButtonDescription(GamepadButton btn = GamepadButton.BTN_EMPTY, ILocalizable friendlyName = null, byte sortIndex = 0, bool shiftModifierAble = false)
            : this(btn, sortIndex, shiftModifierAble)
        {
            // A bare null second argument fits both this overload and the string overload, so this
            // branch is reached only with a null typed as ILocalizable.
            if (friendlyName != null)
            {
                // The text is fixed at construction; for table entries that means when the static
                // array is first built.
                FriendlyName = friendlyName.ToString();
                _nameLocalizable = friendlyName;
            }
            else
            {
                // Unlike the string and three-value constructors, a missing name here stores an
                // empty string, so FriendlyName reads empty rather than null.
                FriendlyName = "";
            }
        }

        public GamepadButtonDescription(GamepadButton btn = GamepadButton.BTN_EMPTY, string friendlyName = null, byte sortIndex = 0, bool shiftModifierAble = false)
            : this(btn, sortIndex, shiftModifierAble)
        {
            // Stores the string as given, null included; the table uses this overload for fixed
            // names such as "A" and "Gyro up".
            FriendlyName = friendlyName;
        }

        /// <summary>
        /// Yields BTN_EMPTY, sort index 0, no shift flag and a null name; it builds the blank table
        /// entries and is the constructor Newtonsoft.Json uses when reading. Such instances all
        /// equal one another, but none equals Unmapped, whose sort index is 255.
        /// </summary>
        public GamepadButtonDescription()
            : this(GamepadButton.BTN_EMPTY, 0, shiftModifierAble: false)
        {
        }

        /// <summary>
        /// Position 61 holds BTN_NOT_SELECTED, which has sort index 190 and the shift flag set; the
        /// blank entry at 62 keeps Unmapped at 63.
        /// </summary>
        public static GamepadButtonDescription NotSelected => GAMEPAD_BUTTON_DESCRIPTIONS[61];

        /// <summary>
        /// This is the named BTN_EMPTY entry with a localizable name. It is not what the dictionary
        /// returns for BTN_EMPTY, because the blank entry at 64 is stored under that key after it.
        /// </summary>
        public static GamepadButtonDescription Unmapped => GAMEPAD_BUTTON_DESCRIPTIONS[63];

        /// <summary>
        /// Paddles sit at 12 to 15 in the order left upper, right upper, left lower, right lower,
        /// and all four have the shift flag.
        /// </summary>
        public static GamepadButtonDescription LeftUpperPaddle => GAMEPAD_BUTTON_DESCRIPTIONS[12];

        public static GamepadButtonDescription RightUpperPaddle => GAMEPAD_BUTTON_DESCRIPTIONS[13];

        public static GamepadButtonDescription LeftLowerPaddle => GAMEPAD_BUTTON_DESCRIPTIONS[14];

        public static GamepadButtonDescription RightLowerPaddle => GAMEPAD_BUTTON_DESCRIPTIONS[15];

        /// <summary>
        /// Button1 to Button11 are positions 0 to 10 in enum order. Button12 and Button13 jump to
        /// 54 and 55, and Button14 onward sit at 170 to 183.
        /// </summary>
        public static GamepadButtonDescription Button1 => GAMEPAD_BUTTON_DESCRIPTIONS[0];

        public static GamepadButtonDescription Button2 => GAMEPAD_BUTTON_DESCRIPTIONS[1];

        public static GamepadButtonDescription Button3 => GAMEPAD_BUTTON_DESCRIPTIONS[2];

        public static GamepadButtonDescription Button4 => GAMEPAD_BUTTON_DESCRIPTIONS[3];

        public static GamepadButtonDescription Button5 => GAMEPAD_BUTTON_DESCRIPTIONS[4];

        public static GamepadButtonDescription Button6 => GAMEPAD_BUTTON_DESCRIPTIONS[5];

        public static GamepadButtonDescription Button7 => GAMEPAD_BUTTON_DESCRIPTIONS[6];

        public static GamepadButtonDescription Button8 => GAMEPAD_BUTTON_DESCRIPTIONS[7];

        public static GamepadButtonDescription Button9 => GAMEPAD_BUTTON_DESCRIPTIONS[8];

        public static GamepadButtonDescription Button10 => GAMEPAD_BUTTON_DESCRIPTIONS[9];

        public static GamepadButtonDescription Button11 => GAMEPAD_BUTTON_DESCRIPTIONS[10];

        public static GamepadButtonDescription Button12 => GAMEPAD_BUTTON_DESCRIPTIONS[54];

        public static GamepadButtonDescription Button13 => GAMEPAD_BUTTON_DESCRIPTIONS[55];

        /// <summary>
        /// Plain left-stick directions sit at 35 to 38, right after the stick's LOW, MED and HIGH
        /// entries at 32 to 34; the right stick repeats that layout at 39 to 45.
        /// </summary>
        public static GamepadButtonDescription LeftStickUp => GAMEPAD_BUTTON_DESCRIPTIONS[35];

        public static GamepadButtonDescription LeftStickDown => GAMEPAD_BUTTON_DESCRIPTIONS[36];

        public static GamepadButtonDescription LeftStickLeft => GAMEPAD_BUTTON_DESCRIPTIONS[37];

        public static GamepadButtonDescription LeftStickRight => GAMEPAD_BUTTON_DESCRIPTIONS[38];

        public static GamepadButtonDescription RightStickUp => GAMEPAD_BUTTON_DESCRIPTIONS[42];

        public static GamepadButtonDescription RightStickDown => GAMEPAD_BUTTON_DESCRIPTIONS[43];

        public static GamepadButtonDescription RightStickLeft => GAMEPAD_BUTTON_DESCRIPTIONS[44];

        public static GamepadButtonDescription RightStickRight => GAMEPAD_BUTTON_DESCRIPTIONS[45];

        /// <summary>
        /// Positions 217 to 220 fall inside the BTN_THUMBSTICK_3 block, which starts with its LOW,
        /// MED and HIGH entries at 214 to 216.
        /// </summary>
        public static GamepadButtonDescription AdditionalStickUp => GAMEPAD_BUTTON_DESCRIPTIONS[217];

        public static GamepadButtonDescription AdditionalStickDown => GAMEPAD_BUTTON_DESCRIPTIONS[218];

        public static GamepadButtonDescription AdditionalStickLeft => GAMEPAD_BUTTON_DESCRIPTIONS[219];

        public static GamepadButtonDescription AdditionalStickRight => GAMEPAD_BUTTON_DESCRIPTIONS[220];

        /// <summary>
        /// Gyro directions sit at 16 to 19; the lean entries at 30 and 31 have no accessor here.
        /// </summary>
        public static GamepadButtonDescription GyroUp => GAMEPAD_BUTTON_DESCRIPTIONS[16];

        public static GamepadButtonDescription GyroDown => GAMEPAD_BUTTON_DESCRIPTIONS[17];

        public static GamepadButtonDescription GyroLeft => GAMEPAD_BUTTON_DESCRIPTIONS[18];

        public static GamepadButtonDescription GyroRight => GAMEPAD_BUTTON_DESCRIPTIONS[19];

        /// <summary>
        /// LeftBumper returns the same instance as Button5, and RightBumper the same as Button6, so
        /// a change made through one name shows through the other.
        /// </summary>
        public static GamepadButtonDescription LeftBumper => GAMEPAD_BUTTON_DESCRIPTIONS[4];

        public static GamepadButtonDescription RightBumper => GAMEPAD_BUTTON_DESCRIPTIONS[5];

        /// <summary>
        /// Positions 49 and 53 are the plain BTN_LEFT_TRIGGER and BTN_RIGHT_TRIGGER, each placed
        /// after its own LOW, MED and HIGH entries; these two have the shift flag and sort indexes
        /// 9 and 10.
        /// </summary>
        public static GamepadButtonDescription LeftTrigger => GAMEPAD_BUTTON_DESCRIPTIONS[49];

        public static GamepadButtonDescription RightTrigger => GAMEPAD_BUTTON_DESCRIPTIONS[53];

        /// <summary>
        /// LeftStickClick shares its instance with Button9, and RightStickClick shares its instance
        /// with Button10.
        /// </summary>
        public static GamepadButtonDescription LeftStickClick => GAMEPAD_BUTTON_DESCRIPTIONS[8];

        public static GamepadButtonDescription RightStickClick => GAMEPAD_BUTTON_DESCRIPTIONS[9];

        /// <summary>
        /// D-pad directions sit at 24 to 27, between the blank entries at 23 and 28.
        /// </summary>
        public static GamepadButtonDescription DPadUp => GAMEPAD_BUTTON_DESCRIPTIONS[24];

        public static GamepadButtonDescription DPadDown => GAMEPAD_BUTTON_DESCRIPTIONS[25];

        public static GamepadButtonDescription DPadLeft => GAMEPAD_BUTTON_DESCRIPTIONS[26];

        public static GamepadButtonDescription DPadRight => GAMEPAD_BUTTON_DESCRIPTIONS[27];

        /// <summary>
        /// The first trackpad's directions are 86 to 89, its click is 94 after the four diagonals,
        /// and its tap is far later at 150; the second trackpad follows the same pattern at 95 to
        /// 98, 103 and 151.
        /// </summary>
        public static GamepadButtonDescription TrackPad1Up => GAMEPAD_BUTTON_DESCRIPTIONS[86];

        public static GamepadButtonDescription TrackPad1Down => GAMEPAD_BUTTON_DESCRIPTIONS[87];

        public static GamepadButtonDescription TrackPad1Left => GAMEPAD_BUTTON_DESCRIPTIONS[88];

        public static GamepadButtonDescription TrackPad1Right => GAMEPAD_BUTTON_DESCRIPTIONS[89];

        public static GamepadButtonDescription TrackPad1Click => GAMEPAD_BUTTON_DESCRIPTIONS[94];

        public static GamepadButtonDescription TrackPad1Tap => GAMEPAD_BUTTON_DESCRIPTIONS[150];

        public static GamepadButtonDescription TrackPad2Up => GAMEPAD_BUTTON_DESCRIPTIONS[95];

        public static GamepadButtonDescription TrackPad2Down => GAMEPAD_BUTTON_DESCRIPTIONS[96];

        public static GamepadButtonDescription TrackPad2Left => GAMEPAD_BUTTON_DESCRIPTIONS[97];

        public static GamepadButtonDescription TrackPad2Right => GAMEPAD_BUTTON_DESCRIPTIONS[98];

        public static GamepadButtonDescription TrackPad2Click => GAMEPAD_BUTTON_DESCRIPTIONS[103];

        public static GamepadButtonDescription TrackPad2Tap => GAMEPAD_BUTTON_DESCRIPTIONS[151];

        /// <summary>
        /// Full-pull entries at 156 and 157 are separate from the plain triggers and have no shift
        /// flag.
        /// </summary>
        public static GamepadButtonDescription LeftTriggerFullPull => GAMEPAD_BUTTON_DESCRIPTIONS[156];

        public static GamepadButtonDescription RightTriggerFullPull => GAMEPAD_BUTTON_DESCRIPTIONS[157];

        /// <summary>
        /// Button14 to Button27 use sort index 0 with the shift flag set; GetPressedButtons drops
        /// BUTTON_14 and BUTTON_15 for Steam Deck controller types.
        /// </summary>
        public static GamepadButtonDescription Button14 => GAMEPAD_BUTTON_DESCRIPTIONS[170];

        public static GamepadButtonDescription Button15 => GAMEPAD_BUTTON_DESCRIPTIONS[171];

        public static GamepadButtonDescription Button16 => GAMEPAD_BUTTON_DESCRIPTIONS[172];

        public static GamepadButtonDescription Button17 => GAMEPAD_BUTTON_DESCRIPTIONS[173];

        public static GamepadButtonDescription Button18 => GAMEPAD_BUTTON_DESCRIPTIONS[174];

        public static GamepadButtonDescription Button19 => GAMEPAD_BUTTON_DESCRIPTIONS[175];

        public static GamepadButtonDescription Button20 => GAMEPAD_BUTTON_DESCRIPTIONS[176];

        public static GamepadButtonDescription Button21 => GAMEPAD_BUTTON_DESCRIPTIONS[177];

        public static GamepadButtonDescription Button22 => GAMEPAD_BUTTON_DESCRIPTIONS[178];

        public static GamepadButtonDescription Button23 => GAMEPAD_BUTTON_DESCRIPTIONS[179];

        public static GamepadButtonDescription Button24 => GAMEPAD_BUTTON_DESCRIPTIONS[180];

        public static GamepadButtonDescription Button25 => GAMEPAD_BUTTON_DESCRIPTIONS[181];

        public static GamepadButtonDescription Button26 => GAMEPAD_BUTTON_DESCRIPTIONS[182];

        public static GamepadButtonDescription Button27 => GAMEPAD_BUTTON_DESCRIPTIONS[183];

        public static Dictionary<GamepadButton, GamepadButtonDescription> GamepadButtonDescriptionDictionary
        {
            get
            {
                // Lazy build with no lock: the dictionary is filled first and published after, so
                // a caller on another thread never sees it half filled; callers racing on the
                // first read may each build one, and the last one kept.
                if (_gamepadButtonDescriptionDictionary == null)
                {
                    var dictionary = new Dictionary<GamepadButton, GamepadButtonDescription>();
                    // The array reference is read only here. Entries replaced in the array later
                    // do not reach the cache until the field is reset to null.
                    GamepadButtonDescription[] gAMEPAD_BUTTON_DESCRIPTIONS = GAMEPAD_BUTTON_DESCRIPTIONS;
                    foreach (GamepadButtonDescription gamepadButtonDescription in gAMEPAD_BUTTON_DESCRIPTIONS)
                    {
                        // Indexer assignment lets later entries overwrite earlier ones with the
                        // same key instead of throwing. Only BTN_EMPTY repeats, at 23, 28, 29, 56
                        // to 60, 62, 63 and 64, so that key ends on the blank entry at 64.
                        dictionary[gamepadButtonDescription.Button] = gamepadButtonDescription;
                    }
                    _gamepadButtonDescriptionDictionary = dictionary;
                }
                return _gamepadButtonDescriptionDictionary;
            }
        }

        /// <summary>
        /// Turns the pressed mask into descriptions, then appends entries for gamepadButtonsList.
        /// Each set bit is resolved by XBUtils.GetGamepadButton with the given controller settings
        /// and kept only if it passes the filter below; list entries are appended without that
        /// filter. Mask hits come first in ascending bit order, then list entries in list order,
        /// and duplicates are not removed. An empty mask and an empty list give an empty result.
        /// </summary>
        public static List<GamepadButtonDescription> GetPressedButtons(ulong buttons, List<GamepadButton> gamepadButtonsList, ControllerType controllerType, bool isVirtualGamepad = false, bool returnElitePhysSlot = false, ulong controllerId = 0uL)
        {
            List<GamepadButtonDescription> list = new List<GamepadButtonDescription>();
            // BitConverter.GetBytes returns 8 bytes, and BitArray numbers bits from bit 0 of the
            // first byte, so on a little-endian machine index i is bit i of buttons and the loop
            // runs 64 times. Example: buttons = 0x5 sets indexes 0 and 2 only, so GetGamepadButton
            // is called with values 0 and 2.
            BitArray bitArray = new BitArray(BitConverter.GetBytes(buttons));
            for (int i = 0; i < bitArray.Length; i++)
            {
                if (bitArray.Get(i))
                {
                    GamepadButtonDescription gamepadButtonDescription = null;
                    // The bit index is cast directly to JALRALIA_GAMEPAD_BUTTON. Which description
                    // comes back, and how the controller type, virtual flag, physical-slot flag
                    // and controller id affect it, is decided by XBUtils.GetGamepadButton; this
                    // method only filters the result.
                    gamepadButtonDescription = XBUtils.GetGamepadButton((JALRALIA_GAMEPAD_BUTTON)i, controllerType, isVirtualGamepad, returnElitePhysSlot, controllerId);
                    // Null and BTN_EMPTY results are skipped, so bits with no mapping add nothing.
                    // For controller types where IsSteamDeck() is true, BUTTON_14 and BUTTON_15
                    // are dropped as well; every other type keeps them.
                    if (gamepadButtonDescription != null && gamepadButtonDescription.Button != GamepadButton.BTN_EMPTY && (!controllerType.IsSteamDeck() || (gamepadButtonDescription.Button != GamepadButton.BUTTON_14 && gamepadButtonDescription.Button != GamepadButton.BUTTON_15)))
                    {
                        list.Add(gamepadButtonDescription);
                    }
                }
            }
            // gamepadButtonsList must not be null, because Count is read directly.
            if (gamepadButtonsList.Count > 0)
            {
                // Each element is looked up through the dictionary. A button with no table entry
                // throws KeyNotFoundException and the whole call fails, and a BTN_EMPTY element is
                // added as the blank entry at 64 rather than filtered out.
                list.AddRange(gamepadButtonsList.Select(FindGamepadButtonDescriptionByGamepadButton));
            }
            return list;
        }

        private static int GetButtonIndex(GamepadButtonDescription source)
        {
            // Array.IndexOf compares with the overridden Equals, so it returns the first position
            // whose Button and IndexForSorting match, not necessarily the same instance. A clone
            // of Button1 gives 0, any BTN_EMPTY description with sort index 0 gives 23, and a
            // description matching no entry gives -1.
            return Array.IndexOf(GAMEPAD_BUTTON_DESCRIPTIONS, source);
        }

        public override bool Equals(object obj)
        {
            // object.Equals here is reference identity, so a description always equals itself
            // without comparing fields.
            if (base.Equals(obj))
            {
                return true;
            }
            // Null and objects of any other type are unequal.
            if (obj is not GamepadButtonDescription gamepadButtonDescription)
            {
                return false;
            }
            // FriendlyName and ShiftModifierAble are ignored, so a clone equals its source and all
            // blank entries equal one another.
            return Button == gamepadButtonDescription.Button && IndexForSorting == gamepadButtonDescription.IndexForSorting;
        }

        public static GamepadButtonDescription FindGamepadButtonDescriptionByGamepadButton(GamepadButton gamepadButton)
        {
            // The indexer throws KeyNotFoundException for a GamepadButton with no table entry;
            // BTN_EMPTY resolves to the blank entry at 64, not to Unmapped.
            return GamepadButtonDescriptionDictionary[gamepadButton];
        }

        public static GamepadButtonDescription GetGamepadButtonDescriptionByGamepadButtonEnumIndex(int gbEnumIndex)
        {
            // Enum.ToObject accepts any int, even one GamepadButton does not define, so the only
            // range check is the dictionary lookup, which throws KeyNotFoundException when no
            // table entry has that value.
            return FindGamepadButtonDescriptionByGamepadButton((GamepadButton)Enum.ToObject(typeof(GamepadButton), gbEnumIndex));
        }

        public GamepadButtonDescription Clone()
        {
            // The copy goes through the three-value constructor, so it equals and hashes like the
            // source, and then takes the source's stored name and _nameLocalizable.
            return new GamepadButtonDescription(Button, IndexForSorting, ShiftModifierAble)
            {
                _friendlyName = _friendlyName,
                _nameLocalizable = _nameLocalizable
            };
        }

        public override int GetHashCode()
        {
            // Built from the same two values Equals compares, so equal descriptions always share a
            // hash. Example: a Button with underlying value 3 and sort index 4 gives (3 + 4) << 16
            // = 458752; pairs with the same sum, such as 5 and 2, collide, and the shift silently
            // discards any bits pushed above bit 31.
            return ((int)_button + IndexForSorting) << 16;
        }
    }
}
