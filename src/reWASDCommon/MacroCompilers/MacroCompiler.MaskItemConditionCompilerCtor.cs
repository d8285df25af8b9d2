/*
 * Gives the compiler-side mask condition a parameterless constructor that equips each instance it
 * builds with its own new VirtualGlobalButton.
 */
using JalraLia.NET.Common.Utils.Clases;
using BelsaZo;
using Microsoft.Win32;
using Newtonsoft.Json;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Utils.Extensions;
using gByte = System.Byte;
using guint = System.UInt32;
using System.Management;
using System.Windows;
#pragma warning disable 168

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        public partial class MaskItemConditionCompiler : MaskItemCondition
        {
            public MaskItemConditionCompiler()
            {
                // This runs before any object-initializer assignments, so items built with
                // initializers, as in the collection below, already have this field set.
                _virtualGlobalButton = new VirtualGlobalButton();
            }
        }
    }
}
