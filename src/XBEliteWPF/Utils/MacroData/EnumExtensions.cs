using System.Collections.Generic;
using System.Linq;
using BelsaZo;

namespace XBEliteWPF.Utils.MacroData
{
    /// <summary>
    /// Controller groups the profile compiler checks before an apply, by the service's codes.
    /// </summary>
    public static class EnumExtensions
    {
        public static class REWASD_CONTROLLER
        {
            /// <summary>
            /// The Xbox One family codes (One, Elite, Elite 2, Series X). Such a pad is reached
            /// without exclusive access unless the service also lists it under another code, so it
            /// cannot authenticate an external Xbox One target on its own.
            /// </summary>
            public static readonly ServiceTypeSet GamepadXboxWithoutExclusiveAccess = new ServiceTypeSet(
                JalraLiaReWASDService.REWASD_CONTROLLER_TYPE_XBOX_ONE,
                JalraLiaReWASDService.REWASD_CONTROLLER_TYPE_XBOX_ELITE,
                JalraLiaReWASDService.REWASD_CONTROLLER_TYPE_XBOX_ELITE_2,
                JalraLiaReWASDService.REWASD_CONTROLLER_TYPE_XBOX_SERIES_X);

            /// <summary>
            /// The controllers Steam's extended support keeps to itself (the message the compiler
            /// shows names the Steam Controller and the Switch Pro Controller).
            /// </summary>
            public static readonly IReadOnlyList<ControllerTypeEnum> SteamLimitationControllerType = new[]
            {
                ControllerTypeEnum.Steam,
                ControllerTypeEnum.SteamDeck,
                ControllerTypeEnum.SCufSteamController,
                ControllerTypeEnum.NintendoSwitchPro
            };
        }

        /// <summary>
        /// A set of service controller codes.
        /// </summary>
        public class ServiceTypeSet
        {
            private readonly uint[] _types;

            public ServiceTypeSet(params int[] types)
            {
                _types = types.Select(x => (uint)x).ToArray();
            }

            public bool Contains(uint type) => _types.Contains(type);

            /// <summary>
            /// True when the code is any of the set, that is a listing of the pad without the
            /// exclusive access another code of the same pad would give.
            /// </summary>
            public bool AnyButNot(uint type) => Contains(type);
        }
    }
}
