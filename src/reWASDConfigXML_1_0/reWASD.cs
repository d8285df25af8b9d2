/*
 * The rest of the profile format 1.0 (a <reWASD> root, no version attribute) beside CommonShift
 * and ButtonMacrosMappingWithShift: the config with its Main and Shift_1..Shift_4 layers, the
 * hardware remaps of the Elite controller, zone limits, mouse sensitivity and the profile texts.
 * Element names are the member names. Key lists hold key names as element text
 * (<Key>Space</Key>). Every node is created empty up front, so a node missing from the file reads
 * as empty.
 */
namespace reWASDConfigXML_1_0 {
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [XmlRoot("reWASD", Namespace = "", IsNullable = false)]
    public class reWASD {

        public reWASDConfig Config { get; set; } = new reWASDConfig();

        private static XmlSerializer serializer;

        private static XmlSerializer Serializer => serializer ??= new XmlSerializer(typeof(reWASD));

        /// <summary>
        /// Reads a whole file; a missing file or malformed XML throws to the caller.
        /// </summary>
        public static reWASD LoadFromFile(string fileName) {
            using (var stream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read)) {
                return (reWASD)Serializer.Deserialize(stream);
            }
        }
    }

    public class reWASDConfig {

        public string AppName { get; set; }

        public string ProcessName { get; set; }

        public string Comment { get; set; }

        public string Author { get; set; }

        public MouseSettings Mouse { get; set; } = new MouseSettings();

        /// <summary>
        /// Sticks 0..32767, triggers 0..1022.
        /// </summary>
        public ZoneLimits LeftStickZones { get; set; } = new ZoneLimits();

        public ZoneLimits RightStickZones { get; set; } = new ZoneLimits();

        public ZoneLimits LeftTriggerZones { get; set; } = new ZoneLimits();

        public ZoneLimits RightTriggerZones { get; set; } = new ZoneLimits();

        public MainLayer Main { get; set; } = new MainLayer();

        public ShiftLayer Shift_1 { get; set; } = new ShiftLayer();

        public ShiftLayer Shift_2 { get; set; } = new ShiftLayer();

        public ShiftLayer Shift_3 { get; set; } = new ShiftLayer();

        public ShiftLayer Shift_4 { get; set; } = new ShiftLayer();
    }

    public class MouseSettings {

        /// <summary>
        /// 1 to 16, as text.
        /// </summary>
        public string Sensitivity { get; set; }
    }

    /// <summary>
    /// Three zone limits, as text.
    /// </summary>
    public class ZoneLimits {

        public string Low { get; set; }

        public string Med { get; set; }

        public string High { get; set; }
    }

    public class MainLayer {

        /// <summary>
        /// Same shape as a shift layer's CommonShift; ShiftEnable is not read on the main layer.
        /// </summary>
        public CommonShift Common { get; set; } = new CommonShift();

        public XBElite XBElite { get; set; } = new XBElite();
    }

    public class ShiftLayer {

        public CommonShift CommonShift { get; set; } = new CommonShift();

        public XBEliteShift XBEliteShift { get; set; } = new XBEliteShift();
    }

    /// <summary>
    /// Hardware remaps of the Elite controller: each button may be sent as another button
    /// (HardwareConfig); the paddles also carry keys, the sticks a response curve.
    /// </summary>
    public class XBElite {

        public XBEliteButton A { get; set; } = new XBEliteButton();

        public XBEliteButton B { get; set; } = new XBEliteButton();

        public XBEliteButton X { get; set; } = new XBEliteButton();

        public XBEliteButton Y { get; set; } = new XBEliteButton();

        public XBEliteButton DPad_Up { get; set; } = new XBEliteButton();

        public XBEliteButton DPad_Down { get; set; } = new XBEliteButton();

        public XBEliteButton DPad_Left { get; set; } = new XBEliteButton();

        public XBEliteButton DPad_Right { get; set; } = new XBEliteButton();

        public XBEliteButton LeftShoulder { get; set; } = new XBEliteButton();

        public XBEliteButton RightShoulder { get; set; } = new XBEliteButton();

        public XBEliteButton LeftStickButton { get; set; } = new XBEliteButton();

        public XBEliteButton RightStickButton { get; set; } = new XBEliteButton();

        public XBEliteStick LeftStick { get; set; } = new XBEliteStick();

        public XBEliteStick RightStick { get; set; } = new XBEliteStick();

        public XBElitePaddle LeftUpperPaddle { get; set; } = new XBElitePaddle();

        public XBElitePaddle LeftLowerPaddle { get; set; } = new XBElitePaddle();

        public XBElitePaddle RightUpperPaddle { get; set; } = new XBElitePaddle();

        public XBElitePaddle RightLowerPaddle { get; set; } = new XBElitePaddle();
    }

    public class XBEliteShift {

        public ButtonMacrosMappingWithShift LeftUpperPaddle { get; set; } = new ButtonMacrosMappingWithShift();

        public ButtonMacrosMappingWithShift LeftLowerPaddle { get; set; } = new ButtonMacrosMappingWithShift();

        public ButtonMacrosMappingWithShift RightUpperPaddle { get; set; } = new ButtonMacrosMappingWithShift();

        public ButtonMacrosMappingWithShift RightLowerPaddle { get; set; } = new ButtonMacrosMappingWithShift();
    }

    public class XBEliteButton {

        /// <summary>
        /// REWASD_NONE when the button is not remapped.
        /// </summary>
        public MappingHardwareEnum HardwareConfig { get; set; }
    }

    public class XBElitePaddle {

        public MappingHardwareEnum HardwareConfig { get; set; }

        public ButtonMacrosMappingWithShiftMapping Mapping { get; set; } = new ButtonMacrosMappingWithShiftMapping();
    }

    public class XBEliteStick {

        public XBEliteStickHardwareConfig HardwareConfig { get; set; }
    }

    public class XBEliteStickHardwareConfig {

        public ResponseCurvesEnum ResponseCurves { get; set; }

        public bool Invert_Y_Axis { get; set; }
    }

    public enum ResponseCurvesEnum {
        Linear,
        Delay,
        Aggressive,
        Instant,
        Smooth,
    }

    /// <summary>
    /// Up to four keys of a button (the first may be a shift modifier key), and on a shift layer
    /// whether the button acts there.
    /// </summary>
    public class ButtonMacrosMappingWithShiftMapping {

        [XmlElement("Key")]
        public List<MappingKeyEnum> Key { get; set; } = new List<MappingKeyEnum>();

        public bool ShiftEnable { get; set; }
    }

    /// <summary>
    /// A stick direction or a trigger and the keys it presses.
    /// </summary>
    public class StickMapping {

        public MappingWithAxis Mapping { get; set; } = new MappingWithAxis();
    }

    public class TriggerMapping {

        public MappingWithAxis Mapping { get; set; } = new MappingWithAxis();
    }

    public class MappingWithAxis {

        [XmlElement("Key")]
        public List<MappingKeyEnumWithAxis> Key { get; set; } = new List<MappingKeyEnumWithAxis>();
    }

    /// <summary>
    /// Keys pressed in the low, medium and high zone of a stick.
    /// </summary>
    public class StickMappingZone {

        [XmlElement("Low")]
        public List<MappingKeyEnum> Low { get; set; } = new List<MappingKeyEnum>();

        [XmlElement("Med")]
        public List<MappingKeyEnum> Med { get; set; } = new List<MappingKeyEnum>();

        [XmlElement("High")]
        public List<MappingKeyEnum> High { get; set; } = new List<MappingKeyEnum>();
    }

    public class TriggerMappingZone {

        [XmlElement("Low")]
        public List<MappingKeyEnum> Low { get; set; } = new List<MappingKeyEnum>();

        [XmlElement("Med")]
        public List<MappingKeyEnum> Med { get; set; } = new List<MappingKeyEnum>();

        [XmlElement("High")]
        public List<MappingKeyEnum> High { get; set; } = new List<MappingKeyEnum>();
    }

    /// <summary>
    /// A key name as the scan-code table spells it (its description or alternate description).
    /// </summary>
    public class MappingKeyEnum {

        [XmlText]
        public string Value { get; set; }

        public override string ToString() => Value;
    }

    /// <summary>
    /// A key name for a stick direction or trigger.
    /// </summary>
    public class MappingKeyEnumWithAxis {

        [XmlText]
        public string Value { get; set; }

        public override string ToString() => Value;
    }
}
