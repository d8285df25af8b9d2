// Namespaces the files of the five parts use without a using line of their own.
global using System;
global using System.Collections.Generic;
global using System.IO;
global using System.Linq;
global using System.Net.Http;
global using System.Threading;
global using System.Threading.Tasks;

// One bindable base under the names the two generations of model classes give it.
global using ZBindable = JalraLia.NET.Base.ViewModel.BindableBase.ZBindableBase;
global using NotifyPropertyChangedObject = JalraLia.NET.Base.ViewModel.BindableBase.ZBindableBase;
