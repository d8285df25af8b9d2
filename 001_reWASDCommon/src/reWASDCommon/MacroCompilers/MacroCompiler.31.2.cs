using JalraLia.NET.Common.Utils.Clases;
using BelsaZo;
using Microsoft.Win32;
using Newtonsoft.Json;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure;
using reWASDCommon.MagicUtils;
using reWASDEngine.StandardDevicesData;
using reWASDEngine.StandardDevicesData.Utils;
using reWASD_SDK;
using reWASD_SDK.Commands;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using reWASDCommon.Extensions;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Utils.Extensions;
using gByte = System.Byte;
using guint = System.UInt32;
using reWASDEngineWrapperNamespace;
using XBEliteWPF.Authorization;
using System.Management;
using System.Windows;
using IECommandsUWP;
using XBEliteWPF.Models;
using reWASDCommon.Contracts.Controls.PopupKeyboards;
using reWASD.Hooks;
using PcController;
using PcControllerRumble;
using EventArgs1 = PcController.EventArgs1;
#pragma warning disable 168

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        public partial class MaskItemConditionCompiler : MaskItemCondition
        {
            /// <summary>
            /// Each compiler-side condition gets its own virtual button at construction, so copies
            /// made from the same source condition never share one.
            /// </summary>
            public MaskItemConditionCompiler()
            {
                // Created here rather than copied, because the source MaskItemCondition carries no
                // compiler state to take it from.
                _virtualGlobalButton = new VirtualGlobalButton();
            }
        }
    }
}
