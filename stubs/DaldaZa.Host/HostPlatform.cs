// Stand-in for the phone's platform layer (what Forms.Init and the Android head provide):
// the main-thread dispatcher, timers, named sizes and the platform name, on this machine.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DaldaZa.Host
{
    /// <summary>
    /// The phone's main thread: work posted to it runs when the phone pumps. It counts the async
    /// void methods still running, so the phone knows when the app has settled.
    /// </summary>
    public class MainThread : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        int running;

        public Thread Thread { get; set; }
        public int Running => Volatile.Read(ref running);

        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));
        public override void Send(SendOrPostCallback d, object state) => Post(d, state);
        public override void OperationStarted() => Interlocked.Increment(ref running);
        public override void OperationCompleted() => Interlocked.Decrement(ref running);
        public void Post(Action action) => queue.Add(action);

        /// <summary>
        /// Takes the next piece of work, waiting up to the given time for one.
        /// </summary>
        public bool TryTake(out Action action, int milliseconds) => queue.TryTake(out action, milliseconds);
    }

    class HostTicker : Ticker
    {
        readonly MainThread main;
        bool enabled;

        public HostTicker(MainThread main) => this.main = main;

        protected override void EnableTimer()
        {
            enabled = true;
            main.Post(Tick);
        }

        protected override void DisableTimer() => enabled = false;

        // Animations need not be watched on this machine: each tick lets a whole second pass.
        void Tick()
        {
            if (!enabled)
            {
                return;
            }
            SendSignals(1000);
            if (enabled)
            {
                main.Post(Tick);
            }
        }
    }

    class HostDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    /// <summary>
    /// The app's private storage (Xamarin.Forms keeps its image cache there), in a folder.
    /// </summary>
    class HostStorage : IIsolatedStorageFile
    {
        readonly string root;

        public HostStorage(string root) => this.root = root;

        string Full(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    class HostSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// Xamarin.Forms' platform services as an Android phone would give them.
    /// </summary>
    public class HostPlatform : IPlatformServices
    {
        readonly MainThread main;
        readonly Action<Uri> openUri;

        public HostPlatform(MainThread main, Action<Uri> openUri)
        {
            this.main = main;
            this.openUri = openUri;
        }

        public bool IsInvokeRequired => Thread.CurrentThread != main.Thread;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => main.Post(action);
        public Ticker CreateTicker() => new HostTicker(main);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: return 20;
                case NamedSize.Title: return 24;
                case NamedSize.Header: return 22;
                case NamedSize.Subtitle: return 18;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(0, 0));

        // Remote images are not fetched: the machine reaches no such server.
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(null);

        public IIsolatedStorageFile GetUserStoreForApplication() =>
            new HostStorage(Path.Combine(Path.GetTempPath(), "DaldaZa.Host.cache"));

        public void OpenUriAction(Uri uri) => openUri(uri);

        public void QuitApplication() => Environment.Exit(0);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => main.Post(() =>
            {
                if (!callback())
                {
                    timer.Dispose();
                }
            }), null, interval, interval);
        }

        /// <summary>
        /// Installs this machine as Xamarin.Forms' platform, as Forms.Init does on the phone.
        /// </summary>
        public static void Install(HostPlatform platform)
        {
            // Loaded first so that DependencyService finds its resource loader, as on the phone.
            Assembly.Load("Xamarin.Forms.Xaml");
            Device.PlatformServices = platform;
            // Animations tick on this start's main thread, not on that of an earlier start in the
            // same process (the tests start the app many times): the cached ticker is dropped.
            typeof(Ticker).GetProperty("Default").SetValue(null, null);
            Device.Info = new HostDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, HostSystemResources>();
        }
    }
}
