/*
 * Defines per-device player LED settings, with LedNumber starting at 1, and an observable
 * dictionary of them keyed by string.
 */
using Newtonsoft.Json;
using reWASDCommon.Enums;
using System;
using JalraLia.NET.Common.Utils;
using System.Runtime.Serialization;
using XBEliteWPF.ViewModels.Base;

namespace reWASDCommon.Infrastructure.LED
{
    [JsonObject(MemberSerialization.OptOut)]
    public class PlayerLedSettings : BaseSerializable
    {
        public const int DefaultLedNuber = 1;

        public LEDSupportedDevice SupportedDeviceType { get; set; }

        public string DisplayName { get; set; }

        /// <summary>
        /// This is a public field rather than a property; it is still serialized, since OptOut
        /// includes public fields.
        /// </summary>
        public int LedNumber = DefaultLedNuber;
    }

    [Serializable]
    public class GamepadsPlayerLedDictionary : ObservableDictionary<string, PlayerLedSettings>
    {
        public GamepadsPlayerLedDictionary() 
        { 
        }

        /// <summary>
        /// Runtime serialization calls this constructor when restoring the dictionary; it passes
        /// the stored data on to the base class.
        /// </summary>
        protected GamepadsPlayerLedDictionary(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
