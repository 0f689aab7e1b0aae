// Stand-in for Xamarin.Forms.Platform.Android and Android's main Looper (no registry serves them):
// Forms.Init makes Xamarin.Forms run on the stand-in device's one main thread, FormsAppCompatActivity
// loads the Application, and the renderers the Android head extends.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Android.OS
{
	/// <summary>The main thread's message queue: what is posted runs, in order, on the main thread.</summary>
	public static class Looper
	{
		static readonly BlockingCollection<Action> Queue = new BlockingCollection<Action>();

		public static Thread MainThread { get; private set; }

		/// <summary>Makes the calling thread the main thread.</summary>
		public static void Prepare()
		{
			MainThread = Thread.CurrentThread;
			SynchronizationContext.SetSynchronizationContext(new MainContext());
		}

		public static void Post(Action action) => Queue.Add(action);

		/// <summary>Runs one posted action, waiting up to timeout for it; false when none came.</summary>
		public static bool RunOne(TimeSpan timeout)
		{
			Action action;
			if (!Queue.TryTake(out action, timeout))
				return false;
			try
			{
				action();
			}
			catch (Exception ex)
			{
				// On a phone the app would have crashed; here the device says so and goes on.
				Console.WriteLine("[crash] " + ex);
			}
			return true;
		}

		class MainContext : SynchronizationContext
		{
			public override void Post(SendOrPostCallback d, object state) => Looper.Post(() => d(state));

			public override void Send(SendOrPostCallback d, object state)
			{
				if (Thread.CurrentThread == MainThread)
					d(state);
				else
				{
					using (var done = new ManualResetEventSlim())
					{
						Looper.Post(() => { d(state); done.Set(); });
						done.Wait();
					}
				}
			}

			public override SynchronizationContext CreateCopy() => this;
		}
	}
}

namespace Xamarin.Forms
{
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class ExportRendererAttribute : HandlerAttribute
	{
		public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
		{
		}
	}

	public static class Forms
	{
		public static Context Context { get; private set; }

		public static bool IsInitialized { get; private set; }

		public static void Init(Context activity, Bundle bundle)
		{
			Context = activity;
			if (IsInitialized)
				return;
			Device.PlatformServices = new Xamarin.Forms.Platform.Android.AndroidPlatformServices();
			Device.Info = new Xamarin.Forms.Platform.Android.AndroidDeviceInfo();
			Device.SetIdiom(TargetIdiom.Phone);
			DependencyService.Register<ISystemResourcesProvider, Xamarin.Forms.Platform.Android.SystemResourcesProvider>();
			Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
			IsInitialized = true;
		}
	}
}

namespace Xamarin.Forms.Platform.Android
{
	public class FormsAppCompatActivity : global::Android.App.Activity
	{
		public static int ToolbarResource { get; set; }
		public static int TabLayoutResource { get; set; }

		protected void LoadApplication(Application application)
		{
			Xamarin.Forms.Application.Current = application;
			application.SendStart();
		}

		protected override void OnPause()
		{
			base.OnPause();
			Xamarin.Forms.Application.Current?.SendSleep();
		}

		protected override void OnResume()
		{
			base.OnResume();
			Xamarin.Forms.Application.Current?.SendResume();
		}
	}

	class AndroidPlatformServices : IPlatformServices
	{
		public bool IsInvokeRequired => Thread.CurrentThread != Looper.MainThread;

		public string RuntimePlatform => Device.Android;

		/// <summary>
		/// Always Light here, while on Android it follows the device's dark theme setting.
		/// </summary>
		public OSAppTheme RequestedTheme => OSAppTheme.Light;

		public void BeginInvokeOnMainThread(Action action) => Looper.Post(action);

		public Ticker CreateTicker() => new LooperTicker();

		public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

		public string GetHash(string input) => GetMD5Hash(input);

		public string GetMD5Hash(string input)
		{
			using (var md5 = MD5.Create())
				return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
		}

		/// <summary>
		/// Fixed sizes; targetElementType and useOldSizes are ignored.
		/// </summary>
		public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
		{
			switch (size)
			{
				case NamedSize.Micro: return 10;
				case NamedSize.Small: return 12;
				case NamedSize.Large: return 22;
				default: return 16;
			}
		}

		public Color GetNamedColor(string name) => Color.Default;

		public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri);

		/// <summary>
		/// Throws on every call, where Xamarin.Forms on Android returns the app's isolated storage.
		/// </summary>
		public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

		/// <summary>
		/// Only prints the URI; on Android it is opened with an intent.
		/// </summary>
		public void OpenUriAction(Uri uri) => Console.WriteLine("[system] open " + uri);

		public void StartTimer(TimeSpan interval, Func<bool> callback)
		{
			Timer timer = null;
			timer = new Timer(_ => Looper.Post(() =>
			{
				if (!callback())
					timer.Dispose();
			}), null, interval, interval);
		}

		/// <summary>
		/// Only prints, and the app goes on running.
		/// </summary>
		public void QuitApplication() => Console.WriteLine("[system] the app quits");

		/// <summary>
		/// Every view measures zero by zero, whatever the constraints.
		/// </summary>
		public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
	}

	class LooperTicker : Ticker
	{
		Timer _timer;

		protected override void EnableTimer() => _timer = new Timer(_ => Looper.Post(() => SendSignals()), null, 16, 16);

		protected override void DisableTimer() => _timer?.Dispose();
	}

	class AndroidDeviceInfo : DeviceInfo
	{
		public override Size PixelScreenSize => new Size(1080, 1920);
		public override Size ScaledScreenSize => new Size(360, 640);
		public override double ScalingFactor => 3;
	}

	class SystemResourcesProvider : ISystemResourcesProvider
	{
		/// <summary>
		/// An empty dictionary, so none of the platform's system styles are provided.
		/// </summary>
		public IResourceDictionary GetSystemResources() => new ResourceDictionary();
	}

	public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
	{
		public ElementChangedEventArgs(TElement oldElement, TElement newElement)
		{
			OldElement = oldElement;
			NewElement = newElement;
		}

		public TElement OldElement { get; }
		public TElement NewElement { get; }
	}

	/// <summary>A renderer: the native view of one Forms element.</summary>
	public abstract class ViewRenderer<TView, TNativeView> : IRegisterable, IDisposable where TView : View
	{
		public TView Element { get; private set; }
		public TNativeView Control { get; protected set; }

		public void SetElement(VisualElement element)
		{
			var old = Element;
			Element = (TView)element;
			OnElementChanged(new ElementChangedEventArgs<TView>(old, Element));
		}

		protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
		{
		}

		public void Dispose() => Dispose(true);

		protected virtual void Dispose(bool disposing)
		{
		}
	}

	public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView>
	{
		protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
		{
			base.OnElementChanged(e);
			if (Control == null)
				Control = new global::Android.Widget.TextView();
			// The text is copied only when the element is set, so later changes to the label's
			// Text don't reach the TextView, unlike with Forms' own renderer.
			Control.Text = e.NewElement?.Text;
		}
	}

	/// <summary>Loads each source the web view is given; there is no internet on the device, so a
	/// load shows the URL, raising Navigating at once and Navigated 3 seconds later.</summary>
	public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
	{
		protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
		{
			base.OnElementChanged(e);
			if (e.OldElement != null)
				e.OldElement.PropertyChanged -= OnSourceChanged;
			if (e.NewElement == null)
				return;
			Control = new global::Android.Webkit.WebView();
			e.NewElement.PropertyChanged += OnSourceChanged;
			Load();
		}

		void OnSourceChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == WebView.SourceProperty.PropertyName)
				Load();
		}

		void Load()
		{
			var source = Element.Source as UrlWebViewSource;
			if (source == null)
				return;
			var controller = (IWebViewController)Element;
			controller.SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, source.Url));
			Control.LoadUrl(source.Url);
			Device.StartTimer(TimeSpan.FromSeconds(3), () =>
			{
				controller.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, source.Url, WebNavigationResult.Success));
				return false;
			});
		}
	}
}

namespace Android.Widget
{
	public class TextView
	{
		public string Text { get; set; }
		public string Typeface { get; set; }
		/// <summary>
		/// Starts at 2 lines, while Android's TextView has no line limit until one is set.
		/// </summary>
		public int MaxLines { get; private set; } = 2;

		public void SetMaxLines(int maxLines) => MaxLines = maxLines;
	}
}

namespace Android.Webkit
{
	public class WebView
	{
		public string Url { get; private set; }

		public void LoadUrl(string url) => Url = url;
	}
}
