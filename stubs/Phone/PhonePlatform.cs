// Stand-in for the Xamarin.Forms Android platform's services (what Forms.Init sets up on a phone):
// the UI thread with its SynchronizationContext, the animation ticker, timers, named sizes and
// links. Only what the app's pages need to run; nothing is drawn.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    /// <summary>
    /// The one UI thread: runs what is posted to it, in order, with itself as the thread's
    /// SynchronizationContext so that awaits in the pages' handlers come back to it.
    /// </summary>
    public class UiThread : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;
        readonly TextWriter output;

        public UiThread(TextWriter output)
        {
            this.output = output;
            thread = new Thread(Run) { IsBackground = true, Name = "UI" };
            thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == thread;

        void Run()
        {
            SetSynchronizationContext(this);
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    // An exception thrown on the UI thread is printed and the loop goes on, where
                    // on Android an unhandled one ends the app.
                    output.WriteLine("app error: " + ex);
                }
            }
        }

        public void BeginInvoke(Action action)
        {
            try
            {
                queue.Add(action);
            }
            catch (InvalidOperationException)
            {
                // the phone is stopped: nothing runs any more
            }
        }

        public T Invoke<T>(Func<T> func)
        {
            var done = new TaskCompletionSource<T>();
            BeginInvoke(() =>
            {
                try
                {
                    done.SetResult(func());
                }
                catch (Exception ex)
                {
                    done.SetException(ex);
                }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        public override void Post(SendOrPostCallback callback, object state) => BeginInvoke(() => callback(state));

        public override void Send(SendOrPostCallback callback, object state) => Invoke(() => { callback(state); return true; });

        public void Stop() => queue.CompleteAdding();
    }

    /// <summary>
    /// Drives the animations: while enabled, a timer signals the ticker on the UI thread.
    /// </summary>
    public class PhoneTicker : Ticker
    {
        readonly UiThread ui;
        Timer timer;

        public PhoneTicker(UiThread ui)
        {
            this.ui = ui;
        }

        protected override void EnableTimer()
        {
            timer = new Timer(_ => ui.BeginInvoke(() => SendSignals()), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    public class PhoneSystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// No system styles are given because the dictionary is empty, unlike Android's, which
        /// fills the Device.Styles entries.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    public class PhonePlatformServices : IPlatformServices
    {
        readonly UiThread ui;
        readonly TextWriter output;

        public PhonePlatformServices(UiThread ui, TextWriter output)
        {
            this.ui = ui;
            this.output = output;
        }

        public bool IsInvokeRequired => !ui.IsCurrent;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// The theme is always Light, whatever the system setting is.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => ui.BeginInvoke(action);

        public Ticker CreateTicker() => new PhoneTicker(ui);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

        public Color GetNamedColor(string name) => Color.Default;

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: case NamedSize.Caption: return 12;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 24;
                case NamedSize.Header: return 96;
                default: return 14;
            }
        }

        /// <summary>
        /// Every native view measures as zero by zero, where Android measures the native view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);

        /// <summary>
        /// Isolated storage is not offered, so this throws, where Android returns the app's store.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("no application store on the stand-in phone");

        /// <summary>
        /// Links and quitting are only printed, and nothing opens or closes.
        /// </summary>
        public void OpenUriAction(Uri uri) => output.WriteLine("open: " + uri);

        public void QuitApplication() => output.WriteLine("quit");

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => ui.BeginInvoke(() =>
            {
                if (!callback())
                {
                    timer.Dispose();
                }
            }), null, interval, interval);
        }
    }
}
