// Part of the phone stand-in: what Xamarin.Forms asks of a platform (Xamarin.Forms.Internals),
// done on the phone's one main loop. What the app does not reach stays unimplemented.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    /// <summary>The main loop's context: every await in the app comes back to its queue; it counts the async void handlers in flight.</summary>
    class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback callback, object state)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        int operations;
        public Thread Thread;

        public int Operations => Volatile.Read(ref operations);
        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));
        public override void Send(SendOrPostCallback d, object state) => d(state);
        /// <summary>
        /// The base SynchronizationContext does nothing on these calls; here they are counted for
        /// Phone's idle test.
        /// </summary>
        public override void OperationStarted() => Interlocked.Increment(ref operations);
        public override void OperationCompleted() => Interlocked.Decrement(ref operations);
        /// <summary>
        /// The base class returns a new context; returning this keeps every copy posting to the one
        /// queue.
        /// </summary>
        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Runs one queued callback, waiting up to the timeout for one; false when none came.</summary>
        public bool RunOne(TimeSpan timeout)
        {
            if (!queue.TryTake(out var item, timeout))
                return false;
            item.callback(item.state);
            return true;
        }

        public bool IsEmpty => queue.Count == 0;
    }

    class PlatformServices : IPlatformServices
    {
        readonly MainLoop loop;
        public PlatformServices(MainLoop loop) { this.loop = loop; }

        public bool IsInvokeRequired => Thread.CurrentThread != loop.Thread;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public void BeginInvokeOnMainThread(Action action) => loop.Post(_ => action(), null);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size == NamedSize.Large ? 20 : size == NamedSize.Small || size == NamedSize.Micro ? 12 : 14;
        public Color GetNamedColor(string name) => Color.Default;
        /// <summary>
        /// Every view measures 100 by 20, whatever its content, unlike a real renderer.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));
        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => await new System.Net.Http.HttpClient().GetStreamAsync(uri, cancellationToken);
        public void OpenUriAction(Uri uri) => Console.Out.WriteLine("Open " + uri);
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(input)));

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => loop.Post(__ => { if (!callback()) timer.Dispose(); }, null), null, interval, interval);
        }

        /// <summary>
        /// These throw, where a real platform returns working objects.
        /// </summary>
        public Ticker CreateTicker() => throw new NotImplementedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotImplementedException();
        public void QuitApplication() => Environment.Exit(0);
    }

    class PhoneDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>The phone's app storage: Application.Properties kept as JSON in one file.</summary>
    class Storage : IDeserializer
    {
        readonly string path;
        public Storage(string path) { this.path = path; }

        public Task<IDictionary<string, object>> DeserializePropertiesAsync() =>
            Task.FromResult<IDictionary<string, object>>(File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)) : new Dictionary<string, object>());

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, JsonConvert.SerializeObject(properties));
            return Task.CompletedTask;
        }
    }
}
