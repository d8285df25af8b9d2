/*
 * Parameters for a new game entry: name, image path, application names and virtual gamepad type,
 * plus whether to also create a default profile and that profile's name.
 */
using System.Collections.Generic;
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptOut)]
    public class NewGameParams
    {
        public string Name { get; set; }

        public string ImageSourcePath { get; set; }

        public ICollection<string> ApplicationNames { get; set; }

        public bool CreateDefaultProfile { get; set; }

        public string DefaultProfileName { get; set; }

        public VirtualGamepadType VirtualGamepadType { get; set; }
    }
}
