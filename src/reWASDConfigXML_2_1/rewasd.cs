/*
 * Profile format 2.1 (<rewasd version="2.1" app_version="...">), the last XML format and the only
 * one the program also writes (SaveToFile). The 2.0 shape, with stick zones and directions mapped
 * through a single activator as well, an expert flag on activators, descriptions on buttons and
 * hardware remaps, and the lists of key names a 2.1 file may carry (digitalMappingKeyList,
 * analogMappingKeyList: the scan-code descriptions of keyboard keys and mouse buttons, and of the
 * mouse axes, wheel and flick). Lowercase element and attribute names equal to the member names;
 * lists are repeated elements; names, ids, values and modes are attributes.
 */
namespace reWASDConfigXML_2_1 {
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [XmlRoot("rewasd", Namespace = "", IsNullable = false)]
    public class rewasd {

        [XmlAttribute]
        public decimal version { get; set; }

        [XmlAttribute]
        public string app_version { get; set; }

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

        /// <summary>
        /// Writes the whole profile, replacing the file; any failure comes back in exception
        /// with false.
        /// </summary>
        public bool SaveToFile(string fileName, out System.Exception exception) {
            exception = null;
            try {
                var settings = new System.Xml.XmlWriterSettings { Indent = true };
                using (var writer = System.Xml.XmlWriter.Create(fileName, settings)) {
                    Serializer.Serialize(writer, this);
                }
                return true;
            }
            catch (System.Exception e) {
                exception = e;
                return false;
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

        [XmlAttribute]
        public string description { get; set; }

        /// <summary>
        /// The layer stays on after the button is released, until pressed again.
        /// </summary>
        [XmlAttribute]
        public bool toggle { get; set; }
    }

    public class button {

        /// <summary>
        /// The gamepad button number.
        /// </summary>
        [XmlAttribute]
        public string id { get; set; }

        [XmlAttribute]
        public string description { get; set; }

        public buttonMapping mapping { get; set; } = new buttonMapping();
    }

    /// <summary>
    /// Rumble of the controller: amplitudes per motor and a duration.
    /// </summary>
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

        /// <summary>
        /// Absent (null) when the button has no key mapping.
        /// </summary>
        public activators activators { get; set; }

        public hardware hardware { get; set; } = new hardware();
    }

    /// <summary>
    /// What a button does per way of pressing it; each one absent (null) when unused.
    /// </summary>
    public class activators {

        public activatorSingle single { get; set; }

        [XmlElement("long")]
        public activatorLong @long { get; set; }

        [XmlElement("double")]
        public activatorDouble @double { get; set; }

        public activatorTriple triple { get; set; }

        public activatorStart start { get; set; }

        public activatorRelease release { get; set; }
    }

    /// <summary>
    /// A sequence of steps (keys, rumbles, pauses, breaks), each placed by its order attribute,
    /// with the repeat settings: times, pause between repeats (attribute "pause") and key delay.
    /// </summary>
    public class activator {

        [XmlAttribute]
        public string description { get; set; }

        /// <summary>
        /// Set where the mode alone would not say how the steps play (a onetime long, double,
        /// triple, start or release).
        /// </summary>
        [XmlAttribute]
        public bool expert { get; set; }

        [XmlAttribute]
        public string times { get; set; }

        [XmlAttribute("pause")]
        public string pause1 { get; set; }

        [XmlAttribute]
        public string delay { get; set; }

        [XmlElement("key")]
        public List<activatorKey> key { get; set; } = new List<activatorKey>();

        [XmlElement("rumble")]
        public List<activatorRumble> rumble { get; set; } = new List<activatorRumble>();

        [XmlElement("pause")]
        public List<activatorPause> pause { get; set; } = new List<activatorPause>();

        [XmlElement("break")]
        public List<activatorBreak> @break { get; set; } = new List<activatorBreak>();
    }

    /// <summary>
    /// mode: hold_until_release, onetime, repeat, toggle or turbo.
    /// </summary>
    public class activatorSingle : activator {

        [XmlAttribute]
        public string mode { get; set; }
    }

    public class activatorLong : activator {

        [XmlAttribute]
        public string mode { get; set; }
    }

    public class activatorDouble : activator {

        [XmlAttribute]
        public string mode { get; set; }
    }

    public class activatorTriple : activator {

        [XmlAttribute]
        public string mode { get; set; }
    }

    public class activatorStart : activator {

        [XmlAttribute]
        public activatorBaseModes mode { get; set; }
    }

    public class activatorRelease : activator {

        [XmlAttribute]
        public activatorBaseModes mode { get; set; }
    }

    public class activatorKey {

        [XmlAttribute]
        public string order { get; set; }

        /// <summary>
        /// A key name as the scan-code table spells it.
        /// </summary>
        [XmlAttribute]
        public string name { get; set; }

        [XmlAttribute]
        public activatorKeyAction action { get; set; }
    }

    public class activatorRumble : rumble {

        [XmlAttribute]
        public string order { get; set; }
    }

    /// <summary>
    /// A pause in tens of milliseconds.
    /// </summary>
    public class activatorPause {

        [XmlAttribute]
        public string order { get; set; }

        [XmlAttribute]
        public string value { get; set; }
    }

    public class activatorBreak {

        [XmlAttribute]
        public string order { get; set; }
    }

    /// <summary>
    /// A hardware remap: another button's number, or "unmap".
    /// </summary>
    public class hardware {

        [XmlAttribute]
        public string id { get; set; }

        [XmlAttribute]
        public string description { get; set; }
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

        public numberValue mouse_sensitivity { get; set; } = new numberValue();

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

        public zoneAndDirectionMapping mapping { get; set; } = new zoneAndDirectionMapping();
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

        public zoneAndDirectionMapping mapping { get; set; } = new zoneAndDirectionMapping();
    }

    /// <summary>
    /// The keys of a stick direction or zone, as a single activator.
    /// </summary>
    public class zoneAndDirectionMapping {

        [XmlAttribute]
        public string description { get; set; }

        [XmlAttribute]
        public bool disable_copying { get; set; }

        /// <summary>
        /// Absent (null) when nothing is mapped.
        /// </summary>
        public zoneAndDirectionActivators activators { get; set; }
    }

    public class zoneAndDirectionActivators {

        public activatorSingle single { get; set; }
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

    public enum activatorKeyAction {
        down,
        up,
        single_down,
    }

    public enum activatorBaseModes {
        onetime,
        repeat,
        toggle,
    }

    /// <summary>
    /// Key names a 2.1 file may use for keys and mouse buttons.
    /// </summary>
    public enum digitalMappingKeyList {
        DIK_ESCAPE, DIK_1, DIK_2, DIK_3, DIK_4, DIK_5,
        DIK_6, DIK_7, DIK_8, DIK_9, DIK_0, DIK_MINUS,
        DIK_EQUALS, DIK_BACK, DIK_TAB, DIK_Q, DIK_W, DIK_E,
        DIK_R, DIK_T, DIK_Y, DIK_U, DIK_I, DIK_O,
        DIK_P, DIK_LBRACKET, DIK_RBRACKET, DIK_RETURN, DIK_LCONTROL, DIK_A,
        DIK_S, DIK_D, DIK_F, DIK_G, DIK_H, DIK_J,
        DIK_K, DIK_L, DIK_SEMICOLON, DIK_APOSTROPHE, DIK_GRAVE, DIK_LSHIFT,
        DIK_BACKSLASH, DIK_Z, DIK_X, DIK_C, DIK_V, DIK_B,
        DIK_N, DIK_M, DIK_COMMA, DIK_PERIOD, DIK_SLASH, DIK_RSHIFT,
        DIK_MULTIPLY, DIK_LMENU, DIK_SPACE, DIK_CAPITAL, DIK_F1, DIK_F2,
        DIK_F3, DIK_F4, DIK_F5, DIK_F6, DIK_F7, DIK_F8,
        DIK_F9, DIK_F10, DIK_NUMLOCK, DIK_SCROLL, DIK_NUMPAD7, DIK_NUMPAD8,
        DIK_NUMPAD9, DIK_SUBTRACT, DIK_NUMPAD4, DIK_NUMPAD5, DIK_NUMPAD6, DIK_ADD,
        DIK_NUMPAD1, DIK_NUMPAD2, DIK_NUMPAD3, DIK_NUMPAD0, DIK_DECIMAL, DIK_OEM_102,
        DIK_F11, DIK_F12, DIK_F13, DIK_F14, DIK_F15, DIK_F16,
        DIK_F17, DIK_F18, DIK_F19, DIK_F20, DIK_F21, DIK_F22,
        DIK_F23, DIK_F24, DIK_PREVTRACK, DIK_NEXTTRACK, DIK_NUMPADENTER, DIK_RCONTROL,
        DIK_MUTE, DIK_CALCULATOR, DIK_PLAYPAUSE, DIK_MEDIASTOP, DIK_VOLUMEDOWN, DIK_VOLUMEUP,
        DIK_WEBHOME, DIK_DIVIDE, DIK_SYSRQ, DIK_RMENU, DIK_PAUSE, DIK_BREAK,
        DIK_HOME, DIK_UP, DIK_PRIOR, DIK_LEFT, DIK_RIGHT, DIK_END,
        DIK_DOWN, DIK_NEXT, DIK_INSERT, DIK_DELETE, DIK_LWIN, DIK_RWIN,
        DIK_APPS, DIK_POWER, DIK_SLEEP, DIK_WAKE, DIK_WEBSEARCH, DIK_WEBFAVORITES,
        DIK_WEBREFRESH, DIK_WEBSTOP, DIK_WEBFORWARD, DIK_WEBBACK, DIK_MYCOMPUTER, DIK_MAIL,
        DIK_MEDIASELECT, MOUSE_BTN_1, MOUSE_BTN_2, MOUSE_BTN_3, MOUSE_BTN_4, MOUSE_BTN_5,
    }

    /// <summary>
    /// Key names a 2.1 file may use for mouse movement, wheel and flick.
    /// </summary>
    public enum analogMappingKeyList {
        MOUSE_X_LEFT, MOUSE_X_RIGHT, MOUSE_Y_UP, MOUSE_Y_DOWN, MOUSE_WHEEL_LEFT, MOUSE_WHEEL_RIGHT,
        MOUSE_WHEEL_UP, MOUSE_WHEEL_DOWN, MOUSE_FLICK_LEFT, MOUSE_FLICK_RIGHT,
    }
}
