/*
 * Base class for anything a source key can be mapped to, holding its descriptions, display names,
 * icons and key category. Subclasses override the virtual kind flags; the base answers false for
 * them, and its sentinel checks compare against KeyScanCodeV2.NoMap and NoInheritance. The
 * constructor resolves name fallbacks, loads drawings and icons from application resources, and
 * re-raises FriendlyName when the UI language changes. JSON goes through
 * BaseRewasdMappingConverter with only JsonProperty members, while ISerializable stores
 * Description alone.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using JalraLia.NET.Common.Localization;
using JalraLia.NET.Common.Utils.Clases;
using reWASDCommon.Enums;
using reWASDCommon.JsonConverters;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands;
using XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands.RewasdCommands;
using Application = System.Windows.Application;

namespace XBEliteWPF.Infrastructure.reWASDMapping
{

    //     --------------
    // key source -> BaseRewasdMapping --- values this key mapped to
    //     --------------
    [Serializable]
    [JsonConverter(typeof(BaseRewasdMappingConverter))]
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class BaseRewasdMapping : NotifyPropertyChangedObject, ISerializable
    {
        /// <summary>
        /// Written to JSON as the runtime subclass name; it has no setter and is never read back
        /// into the object.
        /// </summary>
        [JsonProperty("MappedKeyType")]
        public string MappedKeyType
        {
            get
            {
                return GetType().Name;
            }
        }
        
        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("AltDescription")]
        public string AltDescription { get; set; }

        private string _friendlyName;
        [JsonProperty("FriendlyName")]
        public string FriendlyName
        {
            get
            {
                // A display string ID other than -1 makes the localized text win, and the stored
                // name is then ignored on read.
                return (_displayNameStrId == -1) ? _friendlyName : DTLocalization.GetString(_displayNameStrId);
            }
            set
            {
                _friendlyName = value;
            }
        }
        [JsonProperty("ShortFriendlyName")]
        public string ShortFriendlyName { get; set; }

        //Image instead of emoji
        public string DrawingResourceName { get; set; }
        public string ImageSourceResourceName { get; set; }

        private Drawing _svgUri;
        public Drawing SVGUri
        {
            get { return _svgUri; }
            set
            {
                // Reference comparison, so a change is raised only for a different Drawing
                // instance.
                if (_svgUri == value) return;
                _svgUri = value;
                OnPropertyChanged("SVGUri");
            }
        }

        private ImageSource _ico;
        public ImageSource Ico
        {
            get { return _ico; }
            set
            {
                if (_ico == value) return;
                _ico = value;
                OnPropertyChanged("Ico");
            }
        }


        /// <summary>
        /// Serialized as the enum name rather than its number.
        /// </summary>
        [JsonProperty("PCKeyCategory")]

        [JsonConverter(typeof(StringEnumConverter))]
        public PCKeyCategory PCKeyCategory { get; set; }

        public bool IsUserCommand
        {
            get { return this is BaseRewasdUserCommand; }
        }
        
        public bool IsUserServiceCommand
        {
            get { return IsUserCommand && this is SimpleServiceUserCommand; }
        }

     
        public bool IsBlacklist
        {
            get { return PCKeyCategory == PCKeyCategory.Blacklist; }
        }



        public List<ControllerButtonTag> ControllerButtonTags { get; set; }

        public bool IsVirtualKeyBindVisible
        {
            get {
                // True when there is no drawing, the subclass reports a number key, or this is the
                // NoMap sentinel.
                return (SVGUri == null || IsMappedToNumKey == true) ||
                       IsNotMapped;

            }
        }
        public virtual bool IsKeyboard { get { return false; } }
        public virtual bool IsGamepad { get { return false; } }
        public virtual bool IsGamepadStick { get { return false; } }
        public virtual bool IsMouse { get { return false; } }
        public virtual bool IsVirtualTouchpadSwipeOrZoom { get { return false; } }
        public virtual bool IsVirtualTouchpad { get { return false; } }
        public virtual bool IsMouseDigital { get { return false; } }
        public virtual bool IsMouseDirection { get { return false; } }
        public virtual bool IsMouseFlickDirection { get { return false; } }
        public virtual bool IsMouseWheel { get { return false; } }

        public virtual bool IsMappedToNumKey { get { return false; } }
        /// <summary>
        /// The object casts force a reference comparison with the sentinel instances, bypassing any
        /// == overload.
        /// </summary>
        public virtual bool IsNotMapped { get { return (object)this == (object)KeyScanCodeV2.NoMap; } }
        public virtual bool IsDoNotInherit { get { return (object)this == (object)KeyScanCodeV2.NoInheritance; } }
        public virtual bool IsShowAnnotation { get { return !(IsNotMapped || IsDoNotInherit); } }

        private int _displayNameStrId = -1;
        public Localizable ToolTip { get; set; }

        public BaseRewasdMapping(string desc, string altDesc = null, string friendlyName = null,
            string shortFriendlyName = null,
            PCKeyCategory keyCategory = PCKeyCategory.Normal,
            string imageSourceResourceName = null, string drawingResourceName = null,
            int displayNameStrId = -1)
        {
            Description = desc;
            AltDescription = altDesc;
            PCKeyCategory = keyCategory;
            ImageSourceResourceName = imageSourceResourceName;
            DrawingResourceName = drawingResourceName;

            // A null friendlyName falls back to Description.
            FriendlyName = friendlyName != null ? friendlyName : Description;
            _displayNameStrId = displayNameStrId;

            // Because _displayNameStrId is already set, a mapping with a string ID takes its short
            // name from the localized text current at construction, and later language changes
            // don't update it.
            ShortFriendlyName = shortFriendlyName != null ? shortFriendlyName : FriendlyName;

            // Raises FriendlyName on each language change so bindings re-read the localized text.
            TranslationManager.Instance.LanguageChanged += (s, e) =>
            {
                OnPropertyChanged("FriendlyName");
            };

            // Virtual calls from the constructor, so a subclass override runs before the
            // subclass's own constructor body and sees only the base fields set above.
            InitSVGUriFromAppResources();
            InitIcoFromAppResources();
        }


        protected virtual void InitIcoFromAppResources()
        {
            if (string.IsNullOrEmpty(ImageSourceResourceName))
                return;
            // TryFindResource returns null for a missing key and "as" returns null for a resource
            // of another type, so Ico can end up null; Application.Current must exist here.
            var idProp = Application.Current.TryFindResource(ImageSourceResourceName) as ImageSource;
            Ico = idProp;
        }

        protected virtual void InitSVGUriFromAppResources()
        {
            if (string.IsNullOrEmpty(DrawingResourceName))
                return;
            var idProp = Application.Current.TryFindResource(DrawingResourceName) as Drawing;
            SVGUri = idProp;
        }

        /// <summary>
        /// Leaves every name fallback, event hookup and resource load undone.
        /// </summary>
        protected BaseRewasdMapping() { }
        protected BaseRewasdMapping(SerializationInfo info, StreamingContext context)
        {
             // Restores only Description by scanning the stored entries, so a stream without that
             // entry leaves it null instead of failing.
             SerializationInfoEnumerator enumerator = info.GetEnumerator();
             while(enumerator.MoveNext()){
            SerializationEntry couple = enumerator.Current;
                 if (couple.Name == "Description")
                    Description = (string) info.GetValue(couple.Name, typeof(string));
            }

        }
        
        /// <summary>
        /// Stores only Description; subclasses can override to add their data, and the reading
        /// constructor has to match what is written.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Description", Description);
        }
    }
}
