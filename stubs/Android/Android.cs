// Stand-in of Android and of Xamarin.Forms' Android platform: the activity that Android starts, and
// the platform services that Forms.Init hands to Xamarin.Forms.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Com.Mentz.Common.Util;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Android.Runtime
{
	public static class ResourceIdManager
	{
		/// <summary>Android updates here the resource ids of the libraries the app uses; this app's libraries bring none.</summary>
		public static void UpdateIdValues()
		{
		}
	}
}

namespace Android.OS
{
	public class Bundle
	{
	}
}

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public class ActivityAttribute : Attribute
	{
		public bool MainLauncher { get; set; }
	}

	public class Activity
	{
		/// <summary>
		/// Does nothing in this stub, unlike Android's `Activity`, whose `OnCreate` does setup that
		/// overriding activities must call.
		/// </summary>
		protected virtual void OnCreate(OS.Bundle savedInstanceState)
		{
		}

		/// <summary>Starts the app's main launcher activity, as Android does when the user opens the app.</summary>
		public static Activity StartMainLauncher(Assembly app)
		{
			var activity = (Activity)Activator.CreateInstance(app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true));
			activity.OnCreate(null);
			return activity;
		}
	}
}

namespace Xamarin.Forms.Platform.Android
{
	public class FormsAppCompatActivity : global::Android.App.Activity
	{
		/// <summary>
		/// Only prints the application here, unlike Xamarin.Forms, which renders its pages as
		/// native Android views.
		/// </summary>
		protected void LoadApplication(Application application) => Screen.Show(application);
	}

	public class PlatformServices : IPlatformServices
	{
		public string RuntimePlatform { get; set; } = Device.Android;
		public bool IsInvokeRequired => false;
		public OSAppTheme RequestedTheme => OSAppTheme.Light;
		/// <summary>
		/// Runs the action at once on the caller's thread, unlike Android, which queues it to the
		/// main thread.
		/// </summary>
		public void BeginInvokeOnMainThread(Action action) => action();
		public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
		public string GetHash(string input) => GetMD5Hash(input);
		public string GetMD5Hash(string input) => string.Concat(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
		public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size == NamedSize.Micro ? 10 : size == NamedSize.Small ? 12 : size == NamedSize.Large ? 18 : 14;
		public Color GetNamedColor(string name) => Color.Default;
		public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(widthConstraint, 20));
		public void OpenUriAction(Uri uri) => Screen.Out.WriteLine("OPEN " + uri);
		public void QuitApplication()
		{
		}
		public Ticker CreateTicker() => throw new NotSupportedException("no animations on this screen");
		public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException("no network here");
		public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("no storage here");
		/// <summary>
		/// Throws here, whereas on Android a Xamarin.Forms timer calls back at each interval until
		/// the callback returns false.
		/// </summary>
		public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException("no timers on this screen");
	}

	class SystemResourcesProvider : ISystemResourcesProvider
	{
		public IResourceDictionary GetSystemResources() => new ResourceDictionary();
	}

	/// <summary>Prints the activity Android would start: the intent's action and package (or the link and app) and each extra.</summary>
	class OpenExternalApp : IOpenExternalApp
	{
		public void Launch(string target, string appName, IDictionary<string, string> parameters = null)
		{
			Screen.Out.WriteLine($"LAUNCH {target} {appName}");
			foreach (var parameter in parameters ?? new Dictionary<string, string>())
			{
				Screen.Out.WriteLine($"  extra {parameter.Key}={parameter.Value}");
			}
		}
	}
}

namespace Xamarin.Forms
{
	public static class Forms
	{
		public static void Init(global::Android.App.Activity activity, global::Android.OS.Bundle bundle)
		{
			Device.PlatformServices = new PlatformServices();
			DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResourcesProvider());
			DependencyService.RegisterSingleton<IOpenExternalApp>(new OpenExternalApp());
		}
	}
}
