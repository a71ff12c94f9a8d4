// Stand-in of the base framework: configuration, texts, helpers and base types that the views and
// view models share.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Resources;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Com.Mentz.Common.Util
{
	public class RealtimeDisplayConfig
	{
		public bool ShowOnTimeHint { get; set; }
		public bool ShowPlannedTimeHint { get; set; }
		public bool ShowRealtimeMonitoredHint { get; set; }
		public bool ShowCancellationHint { get; set; }
		public bool ShowPlannedTimeHintIcon { get; set; }
		public bool UseColoredTimeLabel { get; set; }
	}

	public class AppConfig
	{
		/// <summary>Made anew by each application start, which then sets the operator's flags.</summary>
		public static AppConfig Instance { get; internal set; } = new AppConfig();

		public bool TripView_ShowTicketView { get; set; }
		public bool TripView_ShowShoppingCartIcon { get; set; }
		public bool Disruptions_HideNotifyIcon { get; set; }
		public RealtimeDisplayConfig Departures_RealtimeDisplayConfig { get; } = new RealtimeDisplayConfig();
		public RealtimeDisplayConfig Trips_RealtimeDisplayConfig { get; } = new RealtimeDisplayConfig();
	}

	/// <summary>Opens another app of the device; each platform registers its own.</summary>
	public interface IOpenExternalApp
	{
		void Launch(string target, string appName, IDictionary<string, string> parameters = null);
	}

	public static class Html
	{
		/// <summary>The text of an HTML snippet: tags removed, entities decoded.</summary>
		public static string FromHTML(string html) => WebUtility.HtmlDecode(Regex.Replace(html ?? "", "<[^>]*>", ""));
	}
}

namespace Com.Mentz.Common.Util.Helpers
{
	public static class ImageHelper
	{
		public static ImageSource GetImageSource(string name, bool isSvg = false) => ImageSource.FromFile(name + (isSvg ? ".svg" : ".png"));
	}

	public static class DateTimeHelper
	{
		/// <summary>The EFA server's time of its last answer; the device's clock while there is none.</summary>
		public static DateTime? ServerTime { get; set; }

		public static DateTime Now => ServerTime ?? DateTime.Now;

		public static int GetMinutes(TimeSpan span) => (int)Math.Round(span.TotalMinutes);
	}
}

namespace Com.Mentz.Common.I18n
{
	public static class I18n
	{
		/// <summary>The application's texts.</summary>
		public static ResourceManager Strings { get; set; }

		public static string Get(string key, string fallback = null) => Strings?.GetString(key) ?? fallback ?? key;
	}
}

namespace Com.Mentz.Common.Extensions
{
	public static class ElementExtensions
	{
		public static T SetAutomationProperties<T>(this T element, string automationId, string name = null) where T : Element
		{
			element.AutomationId = automationId;
			if (name != null)
			{
				AutomationProperties.SetName(element, name);
			}
			return element;
		}
	}
}

namespace Com.Mentz.Common.Views
{
	public static class MentzThickness
	{
		public static Thickness Thickness(double uniformSize) => new Thickness(uniformSize);
		public static Thickness Thickness(double left, double top, double right, double bottom) => new Thickness(left, top, right, bottom);
	}

	/// <summary>A button in the application's primary colours.</summary>
	public class MentzButton : Button
	{
		public MentzButton(string text)
		{
			Text = text;
			BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"];
			TextColor = (Color)Application.Current.Resources["PrimaryTextColor"];
		}
	}
}

namespace Com.Mentz.Common.ViewModels
{
	/// <summary>What the view models hand their actions to.</summary>
	public interface ViewModelListener
	{
		void OpenExternalTicketDialog();
	}
}

namespace Com.Mentz.Common.ViewModels.Binding
{
	public abstract class BindableBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}
}
