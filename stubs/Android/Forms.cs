// Stand-in for the parts of Xamarin.Forms.Platform.Android that NorteRix's Android head calls: it does the
// platform's part for the page shown and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            var platform = new Platform.Android.PlatformServices();
            Device.PlatformServices = platform;
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(platform);
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        Application _application;
        WebViewRenderer _webView;

        static FormsAppCompatActivity()
        {
            // Every alert is printed and answered false at once, unlike Xamarin.Forms on Android,
            // which shows a dialog and sets the result from the button tapped.
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(FormsAppCompatActivity), Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine("alert: " + alert.Title + " / " + alert.Message + " [" + alert.Cancel + "]");
                alert.SetResult(false);
            });
        }

        protected void LoadApplication(Application application)
        {
            _application = application;
            foreach (var element in Enumerable.Prepend(application.MainPage.Descendants(), application.MainPage))
            {
                if (element is VisualElement visual)
                    visual.IsPlatformEnabled = true;
                if (element is WebView webView)
                    _webView = new WebViewRenderer(webView);
            }
        }

        // The user taps a link to url in the page shown.
        public void TapLink(string url) => _webView.Navigate(url, WebNavigationEvent.NewPage);

        public override void OnBackPressed()
        {
            if (!_application.MainPage.SendBackButtonPressed())
                base.OnBackPressed();
        }

        protected override void OnPause() => _application.SendSleep();
    }

    class WebViewRenderer
    {
        readonly WebView _view;
        readonly List<string> _history = new List<string>();
        int _started, _newest, _deciding;
        string _next;

        public WebViewRenderer(WebView view)
        {
            _view = view;
            view.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == WebView.SourceProperty.PropertyName)
                    Load();
            };
            ((IWebViewController)view).GoBackRequested += (sender, e) =>
            {
                _history.RemoveAt(_history.Count - 1);
                Navigate(_history.Last(), WebNavigationEvent.Back);
            };
            Load();
        }

        void Load()
        {
            if (_view.Source is UrlWebViewSource source)
                Navigate(source.Url, WebNavigationEvent.NewPage);
        }

        // Each navigation raises Navigating; of those started while one is being decided, the newest that
        // is not cancelled loads, as a newer loadUrl supersedes an older one on Android.
        public void Navigate(string url, WebNavigationEvent navigationEvent)
        {
            int id = ++_started;
            var args = new WebNavigatingEventArgs(navigationEvent, new UrlWebViewSource { Url = url }, url);
            _deciding++;
            ((IWebViewController)_view).SendNavigating(args);
            _deciding--;
            if (!args.Cancel && id > _newest)
            {
                _newest = id;
                _next = url;
            }
            if (_deciding > 0 || _next == null)
                return;
            if (_history.LastOrDefault() != _next)
                _history.Add(_next);
            ((IWebViewController)_view).CanGoBack = _history.Count > 1;
            Console.WriteLine("page: " + _next);
            _next = null;
        }
    }

    class PlatformServices : IPlatformServices, ISystemResourcesProvider
    {
        /// <summary>
        /// Never reports an invoke as required and runs actions at once on the calling thread,
        /// unlike Android, where work from other threads is posted to the main looper.
        /// </summary>
        public bool IsInvokeRequired => false;
        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
        public string RuntimePlatform => Device.Android;
        public void BeginInvokeOnMainThread(Action action) => action();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        /// <summary>
        /// One fixed size for every NamedSize, unlike Android, where the size depends on the value
        /// asked for.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
        /// <summary>
        /// Only prints the URI, unlike Xamarin.Forms on Android, which starts an activity to open
        /// it.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine("handed to another app: " + uri);
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        public Ticker CreateTicker() => throw new NotSupportedException();
        public string GetHash(string input) => throw new NotSupportedException();
        public string GetMD5Hash(string input) => throw new NotSupportedException();
        public Color GetNamedColor(string name) => throw new NotSupportedException();
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
        public void QuitApplication() => throw new NotSupportedException();
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
    }
}
