namespace reWASDConfigXML_1_0 {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class CommonShift {
        
        private ButtonMacrosMappingWithShift _button_1;
        
        private ButtonMacrosMappingWithShift _button_2;
        
        private ButtonMacrosMappingWithShift _button_3;
        
        private ButtonMacrosMappingWithShift _button_4;
        
        private ButtonMacrosMappingWithShift _button_5;
        
        private ButtonMacrosMappingWithShift _button_6;
        
        private ButtonMacrosMappingWithShift _button_7;
        
        private ButtonMacrosMappingWithShift _button_8;
        
        private ButtonMacrosMappingWithShift _button_9;
        
        private ButtonMacrosMappingWithShift _button_10;
        
        private ButtonMacrosMappingWithShift _button_11;
        
        private ButtonMacrosMappingWithShift _button_12;
        
        private ButtonMacrosMappingWithShift _button_13;
        
        private ButtonMacrosMappingWithShift _button_14;
        
        private ButtonMacrosMappingWithShift _button_15;
        
        private ButtonMacrosMappingWithShift _button_16;
        
        private ButtonMacrosMappingWithShift _button_17;
        
        private ButtonMacrosMappingWithShift _button_18;
        
        private ButtonMacrosMappingWithShift _button_19;
        
        private ButtonMacrosMappingWithShift _button_20;
        
        private ButtonMacrosMappingWithShift _button_21;
        
        private ButtonMacrosMappingWithShift _button_22;
        
        private ButtonMacrosMappingWithShift _button_23;
        
        private ButtonMacrosMappingWithShift _button_24;
        
        private ButtonMacrosMappingWithShift _button_25;
        
        private ButtonMacrosMappingWithShift _button_26;
        
        private ButtonMacrosMappingWithShift _button_27;
        
        private ButtonMacrosMappingWithShift _button_28;
        
        private ButtonMacrosMappingWithShift _button_29;
        
        private ButtonMacrosMappingWithShift _button_30;
        
        private ButtonMacrosMappingWithShift _button_31;
        
        private ButtonMacrosMappingWithShift _button_32;
        
        private ButtonMacrosMappingWithShift _dPad_Up;
        
        private ButtonMacrosMappingWithShift _dPad_Down;
        
        private ButtonMacrosMappingWithShift _dPad_Left;
        
        private ButtonMacrosMappingWithShift _dPad_Right;
        
        private StickMapping _leftStick_Up;
        
        private StickMapping _leftStick_Down;
        
        private StickMapping _leftStick_Right;
        
        private StickMapping _leftStick_Left;
        
        private StickMappingZone _leftStick_Zone;
        
        private StickMapping _rightStick_Up;
        
        private StickMapping _rightStick_Down;
        
        private StickMapping _rightStick_Right;
        
        private StickMapping _rightStick_Left;
        
        private StickMappingZone _rightStick_Zone;
        
        private TriggerMapping _leftTrigger;
        
        private TriggerMappingZone _leftTrigger_Zone;
        
        private TriggerMapping _rightTrigger;
        
        private TriggerMappingZone _rightTrigger_Zone;

        public ButtonMacrosMappingWithShift Button_1 {
            get {
                if ((this._button_1 == null)) {
                    this._button_1 = new ButtonMacrosMappingWithShift();
                }
                return this._button_1;
            }
            set {
                this._button_1 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_2 {
            get {
                if ((this._button_2 == null)) {
                    this._button_2 = new ButtonMacrosMappingWithShift();
                }
                return this._button_2;
            }
            set {
                this._button_2 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_3 {
            get {
                if ((this._button_3 == null)) {
                    this._button_3 = new ButtonMacrosMappingWithShift();
                }
                return this._button_3;
            }
            set {
                this._button_3 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_4 {
            get {
                if ((this._button_4 == null)) {
                    this._button_4 = new ButtonMacrosMappingWithShift();
                }
                return this._button_4;
            }
            set {
                this._button_4 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_5 {
            get {
                if ((this._button_5 == null)) {
                    this._button_5 = new ButtonMacrosMappingWithShift();
                }
                return this._button_5;
            }
            set {
                this._button_5 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_6 {
            get {
                if ((this._button_6 == null)) {
                    this._button_6 = new ButtonMacrosMappingWithShift();
                }
                return this._button_6;
            }
            set {
                this._button_6 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_7 {
            get {
                if ((this._button_7 == null)) {
                    this._button_7 = new ButtonMacrosMappingWithShift();
                }
                return this._button_7;
            }
            set {
                this._button_7 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_8 {
            get {
                if ((this._button_8 == null)) {
                    this._button_8 = new ButtonMacrosMappingWithShift();
                }
                return this._button_8;
            }
            set {
                this._button_8 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_9 {
            get {
                if ((this._button_9 == null)) {
                    this._button_9 = new ButtonMacrosMappingWithShift();
                }
                return this._button_9;
            }
            set {
                this._button_9 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_10 {
            get {
                if ((this._button_10 == null)) {
                    this._button_10 = new ButtonMacrosMappingWithShift();
                }
                return this._button_10;
            }
            set {
                this._button_10 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_11 {
            get {
                if ((this._button_11 == null)) {
                    this._button_11 = new ButtonMacrosMappingWithShift();
                }
                return this._button_11;
            }
            set {
                this._button_11 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_12 {
            get {
                if ((this._button_12 == null)) {
                    this._button_12 = new ButtonMacrosMappingWithShift();
                }
                return this._button_12;
            }
            set {
                this._button_12 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_13 {
            get {
                if ((this._button_13 == null)) {
                    this._button_13 = new ButtonMacrosMappingWithShift();
                }
                return this._button_13;
            }
            set {
                this._button_13 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_14 {
            get {
                if ((this._button_14 == null)) {
                    this._button_14 = new ButtonMacrosMappingWithShift();
                }
                return this._button_14;
            }
            set {
                this._button_14 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_15 {
            get {
                if ((this._button_15 == null)) {
                    this._button_15 = new ButtonMacrosMappingWithShift();
                }
                return this._button_15;
            }
            set {
                this._button_15 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_16 {
            get {
                if ((this._button_16 == null)) {
                    this._button_16 = new ButtonMacrosMappingWithShift();
                }
                return this._button_16;
            }
            set {
                this._button_16 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_17 {
            get {
                if ((this._button_17 == null)) {
                    this._button_17 = new ButtonMacrosMappingWithShift();
                }
                return this._button_17;
            }
            set {
                this._button_17 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_18 {
            get {
                if ((this._button_18 == null)) {
                    this._button_18 = new ButtonMacrosMappingWithShift();
                }
                return this._button_18;
            }
            set {
                this._button_18 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_19 {
            get {
                if ((this._button_19 == null)) {
                    this._button_19 = new ButtonMacrosMappingWithShift();
                }
                return this._button_19;
            }
            set {
                this._button_19 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_20 {
            get {
                if ((this._button_20 == null)) {
                    this._button_20 = new ButtonMacrosMappingWithShift();
                }
                return this._button_20;
            }
            set {
                this._button_20 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_21 {
            get {
                if ((this._button_21 == null)) {
                    this._button_21 = new ButtonMacrosMappingWithShift();
                }
                return this._button_21;
            }
            set {
                this._button_21 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_22 {
            get {
                if ((this._button_22 == null)) {
                    this._button_22 = new ButtonMacrosMappingWithShift();
                }
                return this._button_22;
            }
            set {
                this._button_22 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_23 {
            get {
                if ((this._button_23 == null)) {
                    this._button_23 = new ButtonMacrosMappingWithShift();
                }
                return this._button_23;
            }
            set {
                this._button_23 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_24 {
            get {
                if ((this._button_24 == null)) {
                    this._button_24 = new ButtonMacrosMappingWithShift();
                }
                return this._button_24;
            }
            set {
                this._button_24 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_25 {
            get {
                if ((this._button_25 == null)) {
                    this._button_25 = new ButtonMacrosMappingWithShift();
                }
                return this._button_25;
            }
            set {
                this._button_25 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_26 {
            get {
                if ((this._button_26 == null)) {
                    this._button_26 = new ButtonMacrosMappingWithShift();
                }
                return this._button_26;
            }
            set {
                this._button_26 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_27 {
            get {
                if ((this._button_27 == null)) {
                    this._button_27 = new ButtonMacrosMappingWithShift();
                }
                return this._button_27;
            }
            set {
                this._button_27 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_28 {
            get {
                if ((this._button_28 == null)) {
                    this._button_28 = new ButtonMacrosMappingWithShift();
                }
                return this._button_28;
            }
            set {
                this._button_28 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_29 {
            get {
                if ((this._button_29 == null)) {
                    this._button_29 = new ButtonMacrosMappingWithShift();
                }
                return this._button_29;
            }
            set {
                this._button_29 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_30 {
            get {
                if ((this._button_30 == null)) {
                    this._button_30 = new ButtonMacrosMappingWithShift();
                }
                return this._button_30;
            }
            set {
                this._button_30 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_31 {
            get {
                if ((this._button_31 == null)) {
                    this._button_31 = new ButtonMacrosMappingWithShift();
                }
                return this._button_31;
            }
            set {
                this._button_31 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift Button_32 {
            get {
                if ((this._button_32 == null)) {
                    this._button_32 = new ButtonMacrosMappingWithShift();
                }
                return this._button_32;
            }
            set {
                this._button_32 = value;
            }
        }
        
        public ButtonMacrosMappingWithShift DPad_Up {
            get {
                if ((this._dPad_Up == null)) {
                    this._dPad_Up = new ButtonMacrosMappingWithShift();
                }
                return this._dPad_Up;
            }
            set {
                this._dPad_Up = value;
            }
        }
        
        public ButtonMacrosMappingWithShift DPad_Down {
            get {
                if ((this._dPad_Down == null)) {
                    this._dPad_Down = new ButtonMacrosMappingWithShift();
                }
                return this._dPad_Down;
            }
            set {
                this._dPad_Down = value;
            }
        }
        
        public ButtonMacrosMappingWithShift DPad_Left {
            get {
                if ((this._dPad_Left == null)) {
                    this._dPad_Left = new ButtonMacrosMappingWithShift();
                }
                return this._dPad_Left;
            }
            set {
                this._dPad_Left = value;
            }
        }
        
        public ButtonMacrosMappingWithShift DPad_Right {
            get {
                if ((this._dPad_Right == null)) {
                    this._dPad_Right = new ButtonMacrosMappingWithShift();
                }
                return this._dPad_Right;
            }
            set {
                this._dPad_Right = value;
            }
        }
        
        public StickMapping LeftStick_Up {
            get {
                if ((this._leftStick_Up == null)) {
                    this._leftStick_Up = new StickMapping();
                }
                return this._leftStick_Up;
            }
            set {
                this._leftStick_Up = value;
            }
        }
        
        public StickMapping LeftStick_Down {
            get {
                if ((this._leftStick_Down == null)) {
                    this._leftStick_Down = new StickMapping();
                }
                return this._leftStick_Down;
            }
            set {
                this._leftStick_Down = value;
            }
        }
        
        public StickMapping LeftStick_Right {
            get {
                if ((this._leftStick_Right == null)) {
                    this._leftStick_Right = new StickMapping();
                }
                return this._leftStick_Right;
            }
            set {
                this._leftStick_Right = value;
            }
        }
        
        public StickMapping LeftStick_Left {
            get {
                if ((this._leftStick_Left == null)) {
                    this._leftStick_Left = new StickMapping();
                }
                return this._leftStick_Left;
            }
            set {
                this._leftStick_Left = value;
            }
        }
        
        public StickMappingZone LeftStick_Zone {
            get {
                if ((this._leftStick_Zone == null)) {
                    this._leftStick_Zone = new StickMappingZone();
                }
                return this._leftStick_Zone;
            }
            set {
                this._leftStick_Zone = value;
            }
        }
        
        public StickMapping RightStick_Up {
            get {
                if ((this._rightStick_Up == null)) {
                    this._rightStick_Up = new StickMapping();
                }
                return this._rightStick_Up;
            }
            set {
                this._rightStick_Up = value;
            }
        }
        
        public StickMapping RightStick_Down {
            get {
                if ((this._rightStick_Down == null)) {
                    this._rightStick_Down = new StickMapping();
                }
                return this._rightStick_Down;
            }
            set {
                this._rightStick_Down = value;
            }
        }
        
        public StickMapping RightStick_Right {
            get {
                if ((this._rightStick_Right == null)) {
                    this._rightStick_Right = new StickMapping();
                }
                return this._rightStick_Right;
            }
            set {
                this._rightStick_Right = value;
            }
        }
        
        public StickMapping RightStick_Left {
            get {
                if ((this._rightStick_Left == null)) {
                    this._rightStick_Left = new StickMapping();
                }
                return this._rightStick_Left;
            }
            set {
                this._rightStick_Left = value;
            }
        }
        
        public StickMappingZone RightStick_Zone {
            get {
                if ((this._rightStick_Zone == null)) {
                    this._rightStick_Zone = new StickMappingZone();
                }
                return this._rightStick_Zone;
            }
            set {
                this._rightStick_Zone = value;
            }
        }
        
        public TriggerMapping LeftTrigger {
            get {
                if ((this._leftTrigger == null)) {
                    this._leftTrigger = new TriggerMapping();
                }
                return this._leftTrigger;
            }
            set {
                this._leftTrigger = value;
            }
        }
        
        public TriggerMappingZone LeftTrigger_Zone {
            get {
                if ((this._leftTrigger_Zone == null)) {
                    this._leftTrigger_Zone = new TriggerMappingZone();
                }
                return this._leftTrigger_Zone;
            }
            set {
                this._leftTrigger_Zone = value;
            }
        }
        
        public TriggerMapping RightTrigger {
            get {
                if ((this._rightTrigger == null)) {
                    this._rightTrigger = new TriggerMapping();
                }
                return this._rightTrigger;
            }
            set {
                this._rightTrigger = value;
            }
        }
        
        public TriggerMappingZone RightTrigger_Zone {
            get {
                if ((this._rightTrigger_Zone == null)) {
                    this._rightTrigger_Zone = new TriggerMappingZone();
                }
                return this._rightTrigger_Zone;
            }
            set {
                this._rightTrigger_Zone = value;
            }
        }
        
        private static System.Xml.Serialization.XmlSerializer serializer;
        
        private static System.Xml.Serialization.XmlSerializer Serializer {
            get {
                if ((serializer == null)) {
                    serializer = new System.Xml.Serialization.XmlSerializerFactory().CreateSerializer(typeof(CommonShift));
                }
                return serializer;
            }
        }
        
        public virtual bool ShouldSerializeButton_1() {
            return (this._button_1 != null);
        }
        
        public virtual bool ShouldSerializeButton_2() {
            return (this._button_2 != null);
        }
        
        public virtual bool ShouldSerializeButton_3() {
            return (this._button_3 != null);
        }
        
        public virtual bool ShouldSerializeButton_4() {
            return (this._button_4 != null);
        }
        
        public virtual bool ShouldSerializeButton_5() {
            return (this._button_5 != null);
        }
        
        public virtual bool ShouldSerializeButton_6() {
            return (this._button_6 != null);
        }
        
        public virtual bool ShouldSerializeButton_7() {
            return (this._button_7 != null);
        }
        
        public virtual bool ShouldSerializeButton_8() {
            return (this._button_8 != null);
        }
        
        public virtual bool ShouldSerializeButton_9() {
            return (this._button_9 != null);
        }
        
        public virtual bool ShouldSerializeButton_10() {
            return (this._button_10 != null);
        }
        
        public virtual bool ShouldSerializeButton_11() {
            return (this._button_11 != null);
        }
        
        public virtual bool ShouldSerializeButton_12() {
            return (this._button_12 != null);
        }
        
        public virtual bool ShouldSerializeButton_13() {
            return (this._button_13 != null);
        }
        
        public virtual bool ShouldSerializeButton_14() {
            return (this._button_14 != null);
        }
        
        public virtual bool ShouldSerializeButton_15() {
            return (this._button_15 != null);
        }
        
        public virtual bool ShouldSerializeButton_16() {
            return (this._button_16 != null);
        }
        
        public virtual bool ShouldSerializeButton_17() {
            return (this._button_17 != null);
        }
        
        public virtual bool ShouldSerializeButton_18() {
            return (this._button_18 != null);
        }
        
        public virtual bool ShouldSerializeButton_19() {
            return (this._button_19 != null);
        }
        
        public virtual bool ShouldSerializeButton_20() {
            return (this._button_20 != null);
        }
        
        public virtual bool ShouldSerializeButton_21() {
            return (this._button_21 != null);
        }
        
        public virtual bool ShouldSerializeButton_22() {
            return (this._button_22 != null);
        }
        
        public virtual bool ShouldSerializeButton_23() {
            return (this._button_23 != null);
        }
        
        public virtual bool ShouldSerializeButton_24() {
            return (this._button_24 != null);
        }
        
        public virtual bool ShouldSerializeButton_25() {
            return (this._button_25 != null);
        }
        
        public virtual bool ShouldSerializeButton_26() {
            return (this._button_26 != null);
        }
        
        public virtual bool ShouldSerializeButton_27() {
            return (this._button_27 != null);
        }
        
        public virtual bool ShouldSerializeButton_28() {
            return (this._button_28 != null);
        }
        
        public virtual bool ShouldSerializeButton_29() {
            return (this._button_29 != null);
        }
        
        public virtual bool ShouldSerializeButton_30() {
            return (this._button_30 != null);
        }
        
        public virtual bool ShouldSerializeButton_31() {
            return (this._button_31 != null);
        }
        
        public virtual bool ShouldSerializeButton_32() {
            return (this._button_32 != null);
        }
        
        public virtual bool ShouldSerializeDPad_Up() {
            return (this._dPad_Up != null);
        }
        
        public virtual bool ShouldSerializeDPad_Down() {
            return (this._dPad_Down != null);
        }
        
        public virtual bool ShouldSerializeDPad_Left() {
            return (this._dPad_Left != null);
        }
        
        public virtual bool ShouldSerializeDPad_Right() {
            return (this._dPad_Right != null);
        }
        
        public virtual bool ShouldSerializeLeftStick_Up() {
            return (this._leftStick_Up != null);
        }
        
        public virtual bool ShouldSerializeLeftStick_Down() {
            return (this._leftStick_Down != null);
        }
        
        public virtual bool ShouldSerializeLeftStick_Right() {
            return (this._leftStick_Right != null);
        }
        
        public virtual bool ShouldSerializeLeftStick_Left() {
            return (this._leftStick_Left != null);
        }
        
        public virtual bool ShouldSerializeLeftStick_Zone() {
            return (this._leftStick_Zone != null);
        }
        
        public virtual bool ShouldSerializeRightStick_Up() {
            return (this._rightStick_Up != null);
        }
        
        public virtual bool ShouldSerializeRightStick_Down() {
            return (this._rightStick_Down != null);
        }
        
        public virtual bool ShouldSerializeRightStick_Right() {
            return (this._rightStick_Right != null);
        }
        
        public virtual bool ShouldSerializeRightStick_Left() {
            return (this._rightStick_Left != null);
        }
        
        public virtual bool ShouldSerializeRightStick_Zone() {
            return (this._rightStick_Zone != null);
        }
        
        public virtual bool ShouldSerializeLeftTrigger() {
            return (this._leftTrigger != null);
        }
        
        public virtual bool ShouldSerializeLeftTrigger_Zone() {
            return (this._leftTrigger_Zone != null);
        }
        
        public virtual bool ShouldSerializeRightTrigger() {
            return (this._rightTrigger != null);
        }
        
        public virtual bool ShouldSerializeRightTrigger_Zone() {
            return (this._rightTrigger_Zone != null);
        }

        /// <summary>
        /// Serializes current CommonShift object into an XML document
        /// </summary>
        /// <returns>string XML value</returns>
        public virtual string Serialize() {
            System.IO.StreamReader streamReader = null;
            System.IO.MemoryStream memoryStream = null;
            try {
                memoryStream = new System.IO.MemoryStream();
                System.Xml.XmlWriterSettings xmlWriterSettings = new System.Xml.XmlWriterSettings();
                xmlWriterSettings.Indent = true;
                System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(memoryStream, xmlWriterSettings);
                Serializer.Serialize(xmlWriter, this);
                memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                streamReader = new System.IO.StreamReader(memoryStream);
                return streamReader.ReadToEnd();
            }
            finally {
                if ((streamReader != null)) {
                    streamReader.Dispose();
                }
                if ((memoryStream != null)) {
                    memoryStream.Dispose();
                }
            }
        }
        
        /// <summary>
        /// Deserializes workflow markup into an CommonShift object
        /// </summary>
        /// <param name="input">string workflow markup to deserialize</param>
        /// <param name="obj">Output CommonShift object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
        public static bool Deserialize(string input, out CommonShift obj, out System.Exception exception) {
            exception = null;
            obj = default(CommonShift);
            try {
                obj = Deserialize(input);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        /// <summary>
        /// Deserializes workflow markup into an CommonShift object
        /// </summary>
        /// <param name="input">string workflow markup to deserialize</param>
        /// <param name="obj">Output CommonShift object</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
        public static bool Deserialize(string input, out CommonShift obj) {
            System.Exception exception = null;
            return Deserialize(input, out obj, out exception);
        }
        
        /// <summary>
        /// Deserializes workflow markup into an CommonShift object
        /// </summary>
        /// <param name="input">string workflow markup to deserialize</param>
        /// <returns>Output CommonShift object</returns>
        public static CommonShift Deserialize(string input) {
            System.IO.StringReader stringReader = null;
            try {
                stringReader = new System.IO.StringReader(input);
                return ((CommonShift)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
            finally {
                if ((stringReader != null)) {
                    stringReader.Dispose();
                }
            }
        }
        
        /// <summary>
        /// Deserializes workflow markup into an CommonShift object
        /// </summary>
        /// <param name="s">Stream workflow markup to deserialize</param>
        /// <returns>Output CommonShift object</returns>
        public static CommonShift Deserialize(System.IO.Stream s) {
            return ((CommonShift)(Serializer.Deserialize(s)));
        }
        
        /// <summary>
        /// Serializes current CommonShift object into file
        /// </summary>
        /// <param name="fileName">full path of outupt xml file</param>
        /// <param name="exception">output Exception value if failed</param>
        /// <returns>true if can serialize and save into file; otherwise, false</returns>
        public virtual bool SaveToFile(string fileName, out System.Exception exception) {
            exception = null;
            try {
                SaveToFile(fileName);
                return true;
            }
            catch (System.Exception e) {
                exception = e;
                return false;
            }
        }
        
        /// <summary>
        /// Serializes current CommonShift object into file
        /// </summary>
        /// <param name="fileName">full path of outupt xml file</param>
        public virtual void SaveToFile(string fileName) {
            System.IO.StreamWriter streamWriter = null;
            try {
                string xmlString = Serialize();
                System.IO.FileInfo xmlFile = new System.IO.FileInfo(fileName);
                streamWriter = xmlFile.CreateText();
                streamWriter.WriteLine(xmlString);
                streamWriter.Close();
            }
            finally {
                if ((streamWriter != null)) {
                    streamWriter.Dispose();
                }
            }
        }
        
        /// <summary>
        /// Deserializes xml markup from file into an CommonShift object
        /// </summary>
        /// <param name="fileName">string xml file to load and deserialize</param>
        /// <param name="obj">Output CommonShift object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
        public static bool LoadFromFile(string fileName, out CommonShift obj, out System.Exception exception) {
            exception = null;
            obj = default(CommonShift);
            try {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        /// <summary>
        /// Deserializes xml markup from file into an CommonShift object
        /// </summary>
        /// <param name="fileName">string xml file to load and deserialize</param>
        /// <param name="obj">Output CommonShift object</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
        public static bool LoadFromFile(string fileName, out CommonShift obj) {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        
        /// <summary>
        /// Deserializes xml markup from file into an CommonShift object
        /// </summary>
        /// <param name="fileName">string xml file to load and deserialize</param>
        /// <returns>Output CommonShift object</returns>
        public static CommonShift LoadFromFile(string fileName) {
            System.IO.FileStream file = null;
            System.IO.StreamReader sr = null;
            try {
                file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                sr = new System.IO.StreamReader(file);
                string xmlString = sr.ReadToEnd();
                sr.Close();
                file.Close();
                return Deserialize(xmlString);
            }
            finally {
                if ((file != null)) {
                    file.Dispose();
                }
                if ((sr != null)) {
                    sr.Dispose();
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ButtonMacrosMappingWithShift {
        
        private string _description;
        
        private ButtonMacrosMappingWithShiftMapping _mapping;
        
        public string Description {
            get {
                return this._description;
            }
            set {
                this._description = value;
            }
        }
        
        public ButtonMacrosMappingWithShiftMapping Mapping {
            get {
                if ((this._mapping == null)) {
                    this._mapping = new ButtonMacrosMappingWithShiftMapping();
                }
                return this._mapping;
            }
            set {
                this._mapping = value;
            }
        }
        
        private static System.Xml.Serialization.XmlSerializer serializer;
        
        private static System.Xml.Serialization.XmlSerializer Serializer {
            get {
                if ((serializer == null)) {
                    serializer = new System.Xml.Serialization.XmlSerializerFactory().CreateSerializer(typeof(ButtonMacrosMappingWithShift));
                }
                return serializer;
            }
        }
        
        public virtual bool ShouldSerializeMapping() {
            return (this._mapping != null);
        }
        
        public virtual bool ShouldSerializeDescription() {
            return !string.IsNullOrEmpty(Description);
        }

        /// <summary>
        /// Serializes current ButtonMacrosMappingWithShift object into an XML document
        /// </summary>
        /// <returns>string XML value</returns>
        public virtual string Serialize() {
            System.IO.StreamReader streamReader = null;
            System.IO.MemoryStream memoryStream = null;
            try {
                memoryStream = new System.IO.MemoryStream();
                System.Xml.XmlWriterSettings xmlWriterSettings = new System.Xml.XmlWriterSettings();
                xmlWriterSettings.Indent = true;
                System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(memoryStream, xmlWriterSettings);
                Serializer.Serialize(xmlWriter, this);
                memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                streamReader = new System.IO.StreamReader(memoryStream);
                return streamReader.ReadToEnd();
            }
            finally {
                if ((streamReader != null)) {
                    streamReader.Dispose();
                }
                if ((memoryStream != null)) {
                    memoryStream.Dispose();
                }
            }
        }
        
        /// <summary>
        /// Deserializes workflow markup into an ButtonMacrosMappingWithShift object
        /// </summary>
        /// <param name="input">string workflow markup to deserialize</param>
        /// <param name="obj">Output ButtonMacrosMappingWithShift object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
        public static bool Deserialize(string input, out ButtonMacrosMappingWithShift obj, out System.Exception exception) {
            exception = null;
            obj = default(ButtonMacrosMappingWithShift);
            try {
                obj = Deserialize(input);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        /// <summary>
        /// Deserializes workflow markup into an ButtonMacrosMappingWithShift object
        /// </summary>
        /// <param name="input">string workflow markup to deserialize</param>
        /// <param name="obj">Output ButtonMacrosMappingWithShift object</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
        public static bool Deserialize(string input, out ButtonMacrosMappingWithShift obj) {
            System.Exception exception = null;
            return Deserialize(input, out obj, out exception);
        }
        
        /// <summary>
        /// Deserializes workflow markup into an ButtonMacrosMappingWithShift object
        /// </summary>
        /// <param name="input">string workflow markup to deserialize</param>
        /// <returns>Output ButtonMacrosMappingWithShift object</returns>
        public static ButtonMacrosMappingWithShift Deserialize(string input) {
            System.IO.StringReader stringReader = null;
            try {
                stringReader = new System.IO.StringReader(input);
                return ((ButtonMacrosMappingWithShift)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
            finally {
                if ((stringReader != null)) {
                    stringReader.Dispose();
                }
            }
        }
        
        /// <summary>
        /// Deserializes workflow markup into an ButtonMacrosMappingWithShift object
        /// </summary>
        /// <param name="s">Stream workflow markup to deserialize</param>
        /// <returns>Output ButtonMacrosMappingWithShift object</returns>
        public static ButtonMacrosMappingWithShift Deserialize(System.IO.Stream s) {
            return ((ButtonMacrosMappingWithShift)(Serializer.Deserialize(s)));
        }
        
        /// <summary>
        /// Serializes current ButtonMacrosMappingWithShift object into file
        /// </summary>
        /// <param name="fileName">full path of outupt xml file</param>
        /// <param name="exception">output Exception value if failed</param>
        /// <returns>true if can serialize and save into file; otherwise, false</returns>
        public virtual bool SaveToFile(string fileName, out System.Exception exception) {
            exception = null;
            try {
                SaveToFile(fileName);
                return true;
            }
            catch (System.Exception e) {
                exception = e;
                return false;
            }
        }
        
        /// <summary>
        /// Serializes current ButtonMacrosMappingWithShift object into file
        /// </summary>
        /// <param name="fileName">full path of outupt xml file</param>
        public virtual void SaveToFile(string fileName) {
            System.IO.StreamWriter streamWriter = null;
            try {
                string xmlString = Serialize();
                System.IO.FileInfo xmlFile = new System.IO.FileInfo(fileName);
                streamWriter = xmlFile.CreateText();
                streamWriter.WriteLine(xmlString);
                streamWriter.Close();
            }
            finally {
                if ((streamWriter != null)) {
                    streamWriter.Dispose();
                }
            }
        }
        
        /// <summary>
        /// Deserializes xml markup from file into an ButtonMacrosMappingWithShift object
        /// </summary>
        /// <param name="fileName">string xml file to load and deserialize</param>
        /// <param name="obj">Output ButtonMacrosMappingWithShift object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
        public static bool LoadFromFile(string fileName, out ButtonMacrosMappingWithShift obj, out System.Exception exception) {
            exception = null;
            obj = default(ButtonMacrosMappingWithShift);
            try {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        /// <summary>
        /// Deserializes xml markup from file into an ButtonMacrosMappingWithShift object
        /// </summary>
        /// <param name="fileName">string xml file to load and deserialize</param>
        /// <param name="obj">Output ButtonMacrosMappingWithShift object</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
        public static bool LoadFromFile(string fileName, out ButtonMacrosMappingWithShift obj) {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        
        /// <summary>
        /// Deserializes xml markup from file into an ButtonMacrosMappingWithShift object
        /// </summary>
        /// <param name="fileName">string xml file to load and deserialize</param>
        /// <returns>Output ButtonMacrosMappingWithShift object</returns>
        public static ButtonMacrosMappingWithShift LoadFromFile(string fileName) {
            System.IO.FileStream file = null;
            System.IO.StreamReader sr = null;
            try {
                file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                sr = new System.IO.StreamReader(file);
                string xmlString = sr.ReadToEnd();
                sr.Close();
                file.Close();
                return Deserialize(xmlString);
            }
            finally {
                if ((file != null)) {
                    file.Dispose();
                }
                if ((sr != null)) {
                    sr.Dispose();
                }
            }
        }
    }
}
