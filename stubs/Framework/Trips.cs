// Stand-in of the base framework: trip results and details, their ticket areas and the external
// ticket dialog.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Com.Mentz.Common.Efa.Basic;
using Com.Mentz.Common.Efa.Views;
using Com.Mentz.Common.Extensions;
using Com.Mentz.Common.ViewModels;
using Com.Mentz.Common.ViewModels.Binding;
using Com.Mentz.Companion.Efa.Views.Trips;
using Com.Mentz.Companion.Util;
using Xamarin.Forms;

namespace Com.Mentz.Companion.ViewModels.Trips
{
	/// <summary>A trip's row in the results.</summary>
	public abstract class TripViewModel : BindableBase
	{
		Layout<View> _ticketInfoLayout;

		protected TripViewModel(Trip trip, ViewModelListener listener)
		{
			Trip = trip;
			TicketButtonClickedCommand = new Command(listener.OpenExternalTicketDialog);
		}

		public Trip Trip { get; }
		public ICommand TicketButtonClickedCommand { get; }
		public abstract bool ShowTickets { get; }
		public Layout<View> TicketInfoLayout => _ticketInfoLayout ?? (_ticketInfoLayout = CreateTicketInfoLayout(((CompanionApplication)Application.Current).TicketingCustomizer));

		public string Summary
		{
			get
			{
				var first = Trip.PartialTrips.First().Departure;
				var last = Trip.PartialTrips.Last().Arrival;
				var lines = string.Join(" > ", Trip.PartialTrips.Select(p => p.Line.Number ?? p.Line.Name));
				return $"{first.PlannedTime:HH:mm} {first.Point.Name} - {last.PlannedTime:HH:mm} {last.Point.Name} ({lines})";
			}
		}

		protected virtual Layout<View> CreateTicketInfoLayout(TicketingCustomizer customizer) => customizer.GetTicketInfoForTripOverview(Trip, TicketButtonClickedCommand);
	}

	/// <summary>The trip on its detail page.</summary>
	public abstract class TripDetailOverViewViewModel : TripViewModel
	{
		protected TripDetailOverViewViewModel(Trip trip, ViewModelListener listener) : base(trip, listener)
		{
		}

		protected override Layout<View> CreateTicketInfoLayout(TicketingCustomizer customizer) => customizer.GetTicketInfoForTripDetailOverview(Trip, TicketButtonClickedCommand);
	}
}

namespace Com.Mentz.Companion.Efa.Views.Trips
{
	/// <summary>The times of one trip event.</summary>
	public abstract class TripEventTimeHelper
	{
		protected TripEventTimeHelper(TripEvent tripEvent, TripEventVisualizer.TripEventType tripEventType)
		{
			TripEvent = tripEvent;
		}

		public TripEvent TripEvent { get; }

		public DateTime GetPlannedTimestamp() => TripEvent.PlannedTime;
		public DateTime GetRealtimeTimestamp() => TripEvent.RealtimeTime ?? TripEvent.PlannedTime;
		public DateTime GetRealtimeDateTime() => GetRealtimeTimestamp();

		public abstract DateTime GetDateTime();
		public abstract bool ShowRealtimeBelowPlannedTime();
		public abstract View GetOnTimeHint();
	}

	/// <summary>One event of a trip: its main time and place, the realtime below where asked, and the on-time hint.</summary>
	public class TripEventVisualizer : StackLayout
	{
		public enum TripEventType { Departure, Arrival }

		public TripEventVisualizer(TripEvent tripEvent, TripEventType tripEventType)
		{
			var helper = ((CompanionApplication)Application.Current).CreateTripEventTimeHelper(tripEvent, tripEventType);
			Children.Add(new Label { Text = $"{helper.GetDateTime():HH:mm} {tripEvent.Point.Name}" }.SetAutomationProperties("TripEventVisualizer.Label." + tripEventType));
			if (tripEvent.RealtimeTime != null)
			{
				if (helper.ShowRealtimeBelowPlannedTime())
				{
					Children.Add(new Label { Text = $"{helper.GetRealtimeTimestamp():HH:mm}" }.SetAutomationProperties("TripEventVisualizer.Label.Realtime"));
				}
				Children.Add(helper.GetOnTimeHint());
			}
		}
	}

	/// <summary>The trip's overview at the top of its detail page: the trip in row 0, then the ticket info.</summary>
	public abstract class TripDetailOverviewView : ContentView
	{
		protected Grid _rootGrid = new Grid();

		protected TripDetailOverviewView()
		{
			_rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			_rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			var summary = new Label().SetAutomationProperties("TripDetailOverviewView.Label.Trip");
			summary.SetBinding(Label.TextProperty, "Summary");
			_rootGrid.Children.Add(summary, 0, 0);
			AddTicketInfo();
			Content = _rootGrid;
		}

		protected abstract void AddTicketInfo();
	}
}

namespace Com.Mentz.Common.Efa.Views
{
	/// <summary>Builds the ticket areas of trips.</summary>
	public abstract class TicketingCustomizer
	{
		public abstract Layout<View> GetTicketInfoForTripOverview(Trip trip, ICommand ticketButtonClickedCommand);
		public abstract Layout<View> GetTicketInfoForTripDetailOverview(Trip trip, ICommand ticketButtonClickedCommand);
	}
}

namespace Mentz.Companion.Efa.Views.Tickets
{
	/// <summary>The content of the external ticket dialog; InitLayout builds it before it is shown.</summary>
	public abstract class ExternalTicketView : Grid
	{
		public abstract void InitLayout();
	}
}

namespace Com.Mentz.Common.Efa.Views.Dialog
{
	public class DialogPage : ContentPage
	{
		public DialogPage(View content)
		{
			Content = content;
		}
	}
}

namespace Mentz.Companion.Efa.Views.Result
{
	/// <summary>A row per trip with its ticket area; tapping a row opens its details.</summary>
	public class TripResultPage : ContentPage
	{
		public TripResultPage(IEnumerable<Trip> trips)
		{
			Title = "Trips";
			var app = (CompanionApplication)Application.Current;
			var rows = new StackLayout();
			foreach (var trip in trips)
			{
				var summary = new Label();
				summary.SetBinding(Label.TextProperty, "Summary");
				var ticketInfo = new ContentView();
				ticketInfo.SetBinding(IsVisibleProperty, "ShowTickets");
				ticketInfo.SetBinding(ContentView.ContentProperty, "TicketInfoLayout");
				var row = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { summary, ticketInfo }, BindingContext = app.CreateTripViewModel(trip, app) };
				row.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Navigation.PushAsync(new TripDetailPage(trip))) });
				rows.Children.Add(row.SetAutomationProperties("TripResultPage.Trip"));
			}
			Content = new ScrollView { Content = rows };
		}
	}

	/// <summary>The trip's overview, then each leg's departure and arrival.</summary>
	public class TripDetailPage : ContentPage
	{
		public TripDetailPage(Trip trip)
		{
			Title = "Trip";
			var app = (CompanionApplication)Application.Current;
			var overview = app.CreateTripDetailOverviewView();
			overview.BindingContext = app.CreateTripDetailOverViewViewModel(trip, app);
			var rows = new StackLayout { Children = { overview } };
			foreach (var partialTrip in trip.PartialTrips)
			{
				rows.Children.Add(new TripEventVisualizer(partialTrip.Departure, TripEventVisualizer.TripEventType.Departure));
				rows.Children.Add(new TripEventVisualizer(partialTrip.Arrival, TripEventVisualizer.TripEventType.Arrival));
			}
			Content = new ScrollView { Content = rows };
		}
	}
}
