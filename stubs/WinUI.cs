// Stand-in for WinUI 3 (Microsoft.UI.Xaml, Microsoft.UI.Dispatching) and its WinRT interop, which
// need Windows: only the members that REMSView's WinUI start calls.
using System.Runtime.InteropServices;

namespace Microsoft.UI.Xaml
{
    public delegate void ApplicationInitializationCallback(ApplicationInitializationCallbackParams p);

    public class ApplicationInitializationCallbackParams
    {
    }

    public class LaunchActivatedEventArgs
    {
    }

    public class Application
    {
        private static Application current;

        public Application()
        {
            current = this;
        }

        /// <summary>
        /// Runs the callback that creates the application, launches it, then blocks like WinUI's
        /// message loop until the app is shut down (Ctrl+C or a termination signal).
        /// </summary>
        public static void Start(ApplicationInitializationCallback callback)
        {
            using var shutdown = new ManualResetEventSlim();
            Action<PosixSignalContext> stop = signal =>
            {
                signal.Cancel = true;
                shutdown.Set();
            };
            using var interrupt = PosixSignalRegistration.Create(PosixSignal.SIGINT, stop);
            using var terminate = PosixSignalRegistration.Create(PosixSignal.SIGTERM, stop);
            callback(new ApplicationInitializationCallbackParams());
            current.OnLaunched(new LaunchActivatedEventArgs());
            shutdown.Wait();
        }

        protected virtual void OnLaunched(LaunchActivatedEventArgs args)
        {
        }

        /// <summary>
        /// No XAML is compiled for this host, so there is no markup to load.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
        }
    }
}

namespace Microsoft.UI.Xaml.Markup
{
    public interface IXamlType
    {
    }

    public struct XmlnsDefinition
    {
    }

    public interface IXamlMetadataProvider
    {
        IXamlType GetXamlType(Type type);
        IXamlType GetXamlType(string fullName);
        XmlnsDefinition[] GetXmlnsDefinitions();
    }
}

namespace Microsoft.UI.Dispatching
{
    public class DispatcherQueue
    {
        public static DispatcherQueue GetForCurrentThread() => new DispatcherQueue();
    }

    /// <summary>
    /// There is no UI thread queue here: posted work runs on the thread pool, as in the base class.
    /// </summary>
    public class DispatcherQueueSynchronizationContext : SynchronizationContext
    {
        public DispatcherQueueSynchronizationContext(DispatcherQueue dispatcherQueue)
        {
        }
    }
}

namespace WinRT
{
    public static class ComWrappersSupport
    {
        public static void InitializeComWrappers()
        {
        }
    }
}

namespace WinRT.Interop
{
    /// <summary>
    /// The console pickers need no window handle.
    /// </summary>
    public static class InitializeWithWindow
    {
        public static void Initialize(object target, IntPtr hwnd)
        {
        }
    }
}

// The namespaces that the WinUI start imports without using them. A referenced namespace exists
// only through a type in it.
namespace Microsoft.UI.Xaml.Data { internal class Imported { } }
namespace Microsoft.UI.Xaml.Input { internal class Imported { } }
namespace Microsoft.UI.Xaml.Navigation { internal class Imported { } }
namespace Microsoft.UI.Xaml.Media.Imaging { internal class Imported { } }
namespace Microsoft.UI.Xaml.Automation.Peers { internal class Imported { } }
namespace Windows.UI.Text { internal class Imported { } }
