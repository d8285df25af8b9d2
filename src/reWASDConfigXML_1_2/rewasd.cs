/*
 * Profile format 1.2 (<rewasd version="1.2">): the 1.1 shape plus stick sensitivity, separate Y
 * zone limits, trigger max deadzone and hardware apply, button rumble, and a disable_copying flag
 * on mappings (a shift-layer entry with it and no keys inherits the main layer). Lowercase element
 * and attribute names equal to the member names; lists are repeated elements; names, ids and
 * values are attributes. The enums at the end give the defaults the reader compares against.
 */
namespace reWASDConfigXML_1_2 {
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [XmlRoot("rewasd", Namespace = "", IsNullable = false)]
    public class rewasd {

        [XmlAttribute]
        public decimal version { get; set; }

        public config config { get; set; } = new config();

        public common common { get; set; } = new common();

        [XmlArrayItem("shift")]
        public List<shift> shifts { get; set; } = new List<shift>();

        private static XmlSerializer serializer;

        private static XmlSerializer Serializer => serializer ??= new XmlSerializer(typeof(rewasd));

        /// <summary>
        /// Reads a whole file; a missing file or malformed XML throws to the caller.
        /// </summary>
        public static rewasd LoadFromFile(string fileName) {
            using (var stream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read)) {
                return (rewasd)Serializer.Deserialize(stream);
            }
        }
    }

    public class config {

        public textValue app_name { get; set; } = new textValue();

        /// <summary>
        /// Process names separated by ';'.
        /// </summary>
        public textValue process_name { get; set; } = new textValue();

        public textValue comment { get; set; } = new textValue();

        public textValue author { get; set; } = new textValue();

        public numberValue mouse_sensitivity { get; set; } = new numberValue();

        public numberValue mouse_deflection { get; set; } = new numberValue();

        public numberValue mouse_acceleration { get; set; } = new numberValue();

        public numberValue wheel_deflection { get; set; } = new numberValue();
    }

    public class textValue {

        [XmlText]
        public string Value { get; set; }
    }

    public class numberValue {

        [XmlAttribute]
        public string value { get; set; }
    }

    /// <summary>
    /// One layer: buttons by id, the two sticks and the two triggers.
    /// </summary>
    public class common {

        [XmlElement("button")]
        public List<button> button { get; set; } = new List<button>();

        [XmlElement("stick")]
        public List<stick> stick { get; set; } = new List<stick>();

        [XmlElement("trigger")]
        public List<trigger> trigger { get; set; } = new List<trigger>();
    }

    /// <summary>
    /// A shift layer; button_id is the gamepad button that switches to it.
    /// </summary>
    public class shift : common {

        [XmlAttribute]
        public string button_id { get; set; }
    }

    public class button {

        /// <summary>
        /// The gamepad button number.
        /// </summary>
        [XmlAttribute]
        public string id { get; set; }

        public buttonMapping mapping { get; set; } = new buttonMapping();

        /// <summary>
        /// Absent (null) when the button has no rumble.
        /// </summary>
        public rumble rumble { get; set; }
    }

    public class rumble {

        [XmlElement("amplitude")]
        public List<rumbleAmplitude> amplitude { get; set; } = new List<rumbleAmplitude>();

        /// <summary>
        /// In tens of milliseconds; absent (null) when not given.
        /// </summary>
        public numberValue duration { get; set; }
    }

    public class rumbleAmplitude {

        [XmlAttribute]
        public rumbleAmplitudeName name { get; set; }

        /// <summary>
        /// 0 to 100.
        /// </summary>
        [XmlAttribute]
        public string value { get; set; }
    }

    public class buttonMapping {

        [XmlAttribute]
        public string description { get; set; }

        [XmlAttribute]
        public bool disable_copying { get; set; }

        [XmlElement("key")]
        public List<mappingKey> key { get; set; } = new List<mappingKey>();

        public hardware hardware { get; set; } = new hardware();
    }

    /// <summary>
    /// A hardware remap: another button's number, or "unmap".
    /// </summary>
    public class hardware {

        [XmlAttribute]
        public string id { get; set; }
    }

    /// <summary>
    /// A key name as the scan-code table spells it.
    /// </summary>
    public class mappingKey {

        [XmlAttribute]
        public string name { get; set; }
    }

    public class stick {

        [XmlAttribute]
        public stickName name { get; set; }

        [XmlAttribute]
        public string x_sensitivity { get; set; }

        [XmlAttribute]
        public string y_sensitivity { get; set; }

        /// <summary>
        /// The stick click.
        /// </summary>
        public button button { get; set; } = new button();

        public stickAnalog analog { get; set; } = new stickAnalog();

        [XmlArrayItem("zone")]
        public List<zone> zones { get; set; } = new List<zone>();

        public curves curves { get; set; } = new curves();
    }

    public class stickAnalog {

        [XmlElement("axis")]
        public List<stickAxis> axis { get; set; } = new List<stickAxis>();

        [XmlElement("direction")]
        public List<direction> direction { get; set; } = new List<direction>();
    }

    /// <summary>
    /// An axis sent as another (hardware id such as "stick_left_invert_y").
    /// </summary>
    public class stickAxis {

        [XmlAttribute]
        public axisName name { get; set; }

        public stickAxisMapping mapping { get; set; } = new stickAxisMapping();
    }

    public class stickAxisMapping {

        public hardware hardware { get; set; } = new hardware();
    }

    public class direction {

        [XmlAttribute]
        public directionName name { get; set; }

        public directionMapping mapping { get; set; } = new directionMapping();
    }

    public class directionMapping {

        [XmlAttribute]
        public string description { get; set; }

        [XmlAttribute]
        public bool disable_copying { get; set; }

        [XmlElement("key")]
        public List<mappingKey> key { get; set; } = new List<mappingKey>();
    }

    /// <summary>
    /// A zone limit (value) and the keys pressed in that zone.
    /// </summary>
    public class zone {

        [XmlAttribute]
        public zoneName name { get; set; }

        [XmlAttribute]
        public string value { get; set; }

        /// <summary>
        /// The Y limit of a stick zone; without it the zone is radial (Y = X).
        /// </summary>
        [XmlAttribute]
        public string y_value { get; set; }

        public zoneMapping mapping { get; set; } = new zoneMapping();
    }

    public class zoneMapping {

        [XmlAttribute]
        public string description { get; set; }

        [XmlAttribute]
        public bool disable_copying { get; set; }

        [XmlElement("key")]
        public List<zoneMappingKey> key { get; set; } = new List<zoneMappingKey>();
    }

    public class zoneMappingKey {

        [XmlAttribute]
        public string name { get; set; }
    }

    /// <summary>
    /// Response curve points (id "1" and "2") per axis.
    /// </summary>
    public class curves {

        [XmlElement("horizontal")]
        public List<point> horizontal { get; set; } = new List<point>();

        [XmlElement("vertical")]
        public List<point> vertical { get; set; } = new List<point>();
    }

    public class point {

        [XmlAttribute]
        public string id { get; set; }

        [XmlAttribute]
        public string travel { get; set; }

        [XmlAttribute]
        public string value { get; set; }
    }

    public class trigger {

        [XmlAttribute]
        public triggerName name { get; set; }

        /// <summary>
        /// The upper deadzone.
        /// </summary>
        [XmlAttribute]
        public string max { get; set; }

        [XmlAttribute]
        public bool hardware_apply { get; set; }

        /// <summary>
        /// The trigger as a digital button.
        /// </summary>
        public button button { get; set; } = new button();

        public triggerAnalog analog { get; set; } = new triggerAnalog();

        [XmlArrayItem("zone")]
        public List<zone> zones { get; set; } = new List<zone>();
    }

    public class triggerAnalog {

        public triggerAnalogMapping mapping { get; set; } = new triggerAnalogMapping();
    }

    public class triggerAnalogMapping {

        [XmlAttribute]
        public string description { get; set; }

        [XmlElement("key")]
        public List<triggerAnalogMappingKey> key { get; set; } = new List<triggerAnalogMappingKey>();
    }

    public class triggerAnalogMappingKey {

        [XmlAttribute]
        public string name { get; set; }
    }

    public enum stickName {
        left,
        right,
    }

    public enum triggerName {
        left,
        right,
    }

    public enum zoneName {
        low,
        med,
        high,
    }

    public enum directionName {
        up,
        down,
        left,
        right,
    }

    public enum axisName {
        x,
        y,
    }

    public enum stickAxisMappingHardwareIdList {
        stick_left_x,
        stick_left_y,
        stick_right_x,
        stick_right_y,
        stick_left_invert_x,
        stick_left_invert_y,
        stick_right_invert_x,
        stick_right_invert_y,
    }

    public enum rumbleAmplitudeName {
        motor_left,
        motor_right,
        trigger_left,
        trigger_right,
    }

    public enum LeftStickZones : ushort {
        Low = 7849,
        Med = 16155,
        High = 24461,
    }

    public enum RightStickZones : ushort {
        Low = 8689,
        Med = 16715,
        High = 24741,
    }

    public enum LeftTrigger : ushort {
        Low = 30,
        Med = 361,
        High = 692,
    }

    public enum RightTrigger : ushort {
        Low = 30,
        Med = 361,
        High = 692,
    }

    public enum MouseSensitivity : ushort {
        Default = 4,
    }

    public enum MouseDeflection : ushort {
        Defualt = 8,
    }

    public enum MouseAcceleration : ushort {
        Defualt = 8,
    }

    public enum MouseWheelDeflection : ushort {
        Default = 13,
    }

    /// <summary>
    /// Scan code index 0: no key.
    /// </summary>
    public enum KeyScanCodeNumbers : byte {
        NoMap = 0,
    }
}
