/*
 * Sets the operator's display flags on the shared app configuration, adds its colours, label
 * styles and texts to the application, and then shows the start page. The order matters because
 * `MainPage` is set last. The start page is built right there in the constructor, so everything it
 * might look up must already be in place. The factory overrides let the operator's own view
 * models, views and helpers be created where the application asks for them.
 */
using System.Resources;
using Com.Mentz.Common.Efa.Basic;
using Com.Mentz.Common.Efa.Views;
using Com.Mentz.Common.Util;
using Com.Mentz.Common.ViewModels;
using Com.Mentz.Companion.Efa.Views.Departures;
using Com.Mentz.Companion.Efa.Views.Trips;
using Com.Mentz.Companion.Util;
using Com.Mentz.Companion.ViewModels.Departures;
using Com.Mentz.Companion.ViewModels.Trips;
using Mentz.Companion.Efa.Views.Tickets;
using SyveTra.ViewModels;
using SyveTra.Views;
using Xamarin.Forms;

namespace SyveTra
{
	/// <summary>
	/// The operator's app: the framework's application with the operator's settings, styles, texts
	/// and OBDANOR classes.
	/// </summary>
	public class App : CompanionApplication
	{
		public App()
		{
			// C# runs the base constructor before this body, so these flags land on whichever
			// instance `AppConfig.Instance` holds once that constructor has finished.
			var config = AppConfig.Instance;
			config.TripView_ShowTicketView = true;
			config.TripView_ShowShoppingCartIcon = true;
			var departures = config.Departures_RealtimeDisplayConfig;
			departures.ShowOnTimeHint = true;
			departures.ShowPlannedTimeHint = true;
			departures.ShowRealtimeMonitoredHint = true;
			departures.ShowCancellationHint = true;
			departures.ShowPlannedTimeHintIcon = true;
			config.Trips_RealtimeDisplayConfig.ShowPlannedTimeHintIcon = true;
			config.Trips_RealtimeDisplayConfig.UseColoredTimeLabel = true;

			// These keys are new to this application's own `ResourceDictionary`. `Add` throws on a
			// key that is already present, so each key must appear only once here.
			Resources.Add("LabelSmallStyle", LabelStyle(12));
			Resources.Add("LabelMediumStyle", LabelStyle(15));
			// The eight-digit hex is `#AARRGGBB`, so the leading `ff` makes each of these colours
			// fully opaque.
			Resources.Add("TripDetailSecondaryTextColor", Color.FromHex("#ff666666"));
			Resources.Add("PrimaryColor", Color.FromHex("#ffc8102e"));
			Resources.Add("PrimaryTextColor", Color.White);
			// The texts are looked up in the resource named `SyveTra.Resources.Strings` that is
			// embedded in this assembly.
			Com.Mentz.Common.I18n.I18n.Strings = new ResourceManager("SyveTra.Resources.Strings", typeof(App).Assembly);

			// This is set last because the start page is constructed now and may read the
			// configuration, resources and texts set above.
			MainPage = new StartPage();
		}

		/// <summary>
		/// Builds a keyed style for `Label` that sets only the font size, so it applies only where
		/// looked up by its key. For example, `LabelStyle(12)` gives labels of size 12.
		/// </summary>
		private static Style LabelStyle(double fontSize)
		{
			return new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = fontSize } } };
		}

		/// <summary>
		/// Each factory override below returns a new operator object on every call, passing its
		/// arguments through unchanged. Nothing is cached here.
		/// </summary>
		public override DepartureHeaderViewModel CreateDepartureHeaderViewModel(Odv departurePoint, Odv referencePoint) => new OBDANORDepartureHeaderViewModel(departurePoint, referencePoint);
		public override DepartureViewModel CreateDepartureViewModel(DepartureViewType viewType, Departure departure) => new OBDANORDepartureViewModel(viewType, departure);
		public override DepartureHeaderViewCell CreateDepartureHeaderViewCell() => new OBDANORDepartureHeaderViewCell();
		public override DepartureView CreateDepartureView() => new OBDANORDepartureView();
		public override TripViewModel CreateTripViewModel(Trip trip, ViewModelListener listener) => new OBDANORTripViewModel(trip, listener);
		public override TripDetailOverViewViewModel CreateTripDetailOverViewViewModel(Trip trip, ViewModelListener listener) => new OBDANORTripDetailOverViewViewModel(trip, listener);
		public override TripDetailOverviewView CreateTripDetailOverviewView() => new OBDANORTripDetailOverviewView();
		public override TripEventTimeHelper CreateTripEventTimeHelper(TripEvent tripEvent, TripEventVisualizer.TripEventType tripEventType) => new OBDANORTripEventTimeHelper(tripEvent, tripEventType);
		public override TicketingCustomizer CreateTicketingCustomizer() => new OBDANORTicketingCustomizer();
		public override ExternalTicketView CreateExternalTicketView() => new OBDANORExternalTicketView();
	}
}
