// Namespaces the files of the five parts use without a using line of their own.
global using System;
global using System.Collections.Generic;
global using System.IO;
global using System.Linq;
global using System.Net.Http;
global using System.Threading;
global using System.Threading.Tasks;

// Framework types that two generations import from JalraLia.NET.Common.* and from the
// same-named JalraLia.NET.Base.* namespace; each is written once and reached from both.
global using Tracer = JalraLia.NET.Common.Utils.Tracer;
global using RegistryHelper = JalraLia.NET.Common.Utils.RegistryHelper;
global using DSUtils = JalraLia.NET.Common.Utils.DSUtils;
global using AsyncSemaphore = JalraLia.NET.Common.Utils.AsyncSemaphore;
global using AsyncLock = JalraLia.NET.Common.Utils.AsyncLock;
global using NativeNamedPipeClient = JalraLia.NET.Common.Utils.NativeNamedPipeClient;
global using DTLocalization = JalraLia.NET.Common.Localization.DTLocalization;
global using Localizable = JalraLia.NET.Common.Localization.Localizable;
global using TranslationManager = JalraLia.NET.Common.Localization.TranslationManager;
global using LocalizedDescriptionAttribute = JalraLia.NET.Base.Utils.Attributes.LocalizedDescriptionAttribute;
global using CanBeNullAttribute = JetBrains.Annotations.CanBeNullAttribute;

// One bindable base under the names the two generations of model classes give it.
global using ZBindable = JalraLia.NET.Base.ViewModel.BindableBase.ZBindableBase;
global using NotifyPropertyChangedObject = JalraLia.NET.Base.ViewModel.BindableBase.ZBindableBase;
