/*
 * Response data for an enable-remap request, serialized through both DataContract and Json.NET
 * under matching names: a list of dialogs with text buttons, plus a post action and status flags.
 * AddDialog and AddButton create their lists on first use and ignore null. They also skip any
 * entry whose Message or Text already exists.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDProtocol.Infrastructure
{
    [DataContract]
    [JsonObject(MemberSerialization.OptIn)]
    public class EnableRemapResponse
    {
        [DataMember]
        [JsonProperty("Dialogs")]
        public List<EnableRemapResponseDialog> Dialogs { get; set; }

        [DataMember]
        [JsonProperty("PostAction")]
        public EnableRemapPostAction PostAction { get; set; }

        [DataMember]
        [JsonProperty("IsSucceded")]
        public bool IsSucceded { get; set; }

        [DataMember]
        [JsonProperty("DontReCallEnableRemap")]
        public bool DontReCallEnableRemap { get; set; }
        
        /// <summary>
        /// A dialog whose Message matches an existing one is dropped, even if its buttons differ.
        /// </summary>
        public void AddDialog(EnableRemapResponseDialog newDialog)
        {
            if (newDialog == null)
            {
                return;
            }

            if (Dialogs == null)
            {
                Dialogs = new List<EnableRemapResponseDialog>();
            }

            if (!Dialogs.Exists(x => x.Message == newDialog.Message))
            {
                Dialogs.Add(newDialog);
            }
        }
    }

    [DataContract]
    [JsonObject(MemberSerialization.OptIn)]
    public class EnableRemapResponseButton
    {
        [DataMember]
        [JsonProperty("Text")]
        public string Text { get; set; }

        [DataMember]
        [JsonProperty("ButtonAction")]
        public EnableRemapButtonAction ButtonAction { get; set; }
    }

    [DataContract]
    [JsonObject(MemberSerialization.OptIn)]
    public class EnableRemapResponseDialog
    {
        [DataMember]
        [JsonProperty("Message")]
        public string Message { get; set; }

        [DataMember]
        [JsonProperty("Buttons")]
        public List<EnableRemapResponseButton> Buttons { get; set; }   

        /// <summary>
        /// -1 means no default button; AddButton stores a list index here. The DataMember name
        /// keeps both serializers on the same key.
        /// </summary>
        [DataMember(Name = "DefaultButtonNumber")]
        [JsonProperty("DefaultButtonNumber")]
        public int DefaultButtonNum { get; set; } = -1;

        /// <summary>
        /// Has no DataMember, so only JSON serialization carries it; DataContract serialization
        /// omits it.
        /// </summary>
        [JsonProperty("AdditionalParameter")]
        public string AdditionalParameter { get; set; }

        public void AddButton(EnableRemapResponseButton newButton, bool isDefault = false)
        {
            if (newButton == null)
            {
                return;
            }

            if (Buttons == null)
            {
                Buttons = new List<EnableRemapResponseButton>();
            }

            if (!Buttons.Exists(x => x.Text == newButton.Text))
            {
                Buttons.Add(newButton);
                // Example: adding "Yes", then "No" with isDefault sets DefaultButtonNum to 1. A
                // rejected duplicate never changes the default, even with isDefault true.
                if (isDefault)
                {
                    DefaultButtonNum = Buttons.Count - 1;
                }
            }
        }
    }
}
