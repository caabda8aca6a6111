/*
 * Serves as the Windows entry point for the MAUI application. Main checks the XAML process
 * requirements and initialises COM wrappers. It then starts the XAML application, installing a
 * dispatcher-queue synchronization context on the UI thread before it constructs App. App loads
 * its markup once and delegates MAUI setup to MauiProgram.CreateMauiApp. It answers XAML
 * type-metadata queries by forwarding them to a provider created on first use.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using WinRT;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Xaml.Media.Imaging;
using Windows.UI.Text;
using Microsoft.UI.Xaml.Automation.Peers;
using REMSView.REMSView_XamlTypeInfo;

namespace REMSView.WinUI
{
    /// <summary>
    /// Provides application-specific behavior to supplement the default Application class.
    /// </summary>
    public class App : global::Microsoft.Maui.MauiWinUIApplication, global::Microsoft.UI.Xaml.Markup.IXamlMetadataProvider
    {

        /// <summary>
        /// Set by InitializeComponent so that the App.xaml markup is loaded at most once, even if
        /// the method is called again.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 1.0.0.0")]
        private bool _contentLoaded;

        /// <summary>
        /// Initializes the singleton application object.  This is the first line of authored code
        /// executed, and as such is the logical equivalent of main() or WinMain().
        /// </summary>
        public App()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The MAUI host calls this to build the application from MauiProgram's configuration.
        /// </summary>
        protected override global::Microsoft.Maui.Hosting.MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();

        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 1.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            var resourceLocator = new global::System.Uri("ms-appx:///Platforms/Windows/App.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator);
        }






        /// <summary>
        /// Stays null until the _AppProvider property first needs it.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 1.0.0.0")]
        private global::REMSView.REMSView_XamlTypeInfo.XamlMetaDataProvider __appProvider;

        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 1.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public global::Microsoft.UI.Xaml.Markup.IXamlType GetXamlType(global::System.Type type)
        {
            // Each metadata lookup is forwarded unchanged to the shared provider.
            return _AppProvider.GetXamlType(type);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 1.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public global::Microsoft.UI.Xaml.Markup.IXamlType GetXamlType(string fullName)
        {
            return _AppProvider.GetXamlType(fullName);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 1.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public global::Microsoft.UI.Xaml.Markup.XmlnsDefinition[] GetXmlnsDefinitions()
        {
            return _AppProvider.GetXmlnsDefinitions();
        }


        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 1.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCode]
        private global::REMSView.REMSView_XamlTypeInfo.XamlMetaDataProvider _AppProvider
        {
            get
            {
                // Created on the first request and reused for all later lookups.
                if (__appProvider == null)
                {
                    __appProvider = new global::REMSView.REMSView_XamlTypeInfo.XamlMetaDataProvider();
                }
                return __appProvider;
            }
        }
    }

    /// <summary>
    /// Program class
    /// </summary>
    public static class Program
    {
        [DllImport("Microsoft.ui.xaml.dll")]
        private static extern void XamlCheckProcessRequirements();

        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 1.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.STAThreadAttribute]
        static void Main(string[] args)
        {
            // Must run before any XAML object is created; it calls into Microsoft.ui.xaml.dll.
            XamlCheckProcessRequirements();

            // Must precede Application.Start so that WinRT objects can be wrapped for managed
            // code.
            WinRT.ComWrappersSupport.InitializeComWrappers();
            global::Microsoft.UI.Xaml.Application.Start((p) => {
                // The callback runs on the UI thread, so this context sends await continuations
                // back onto that thread's dispatcher queue.
                var context = new global::Microsoft.UI.Dispatching.DispatcherQueueSynchronizationContext(global::Microsoft.UI.Dispatching.DispatcherQueue.GetForCurrentThread());
                global::System.Threading.SynchronizationContext.SetSynchronizationContext(context);
                // The instance is not stored here; constructing it runs InitializeComponent.
                new App();
            });
        }
    }
}
