// Stand-in of the base framework: the application base class, the start page and the EFA server,
// whose answer comes from a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using Com.Mentz.Common.Efa.Basic;
using Com.Mentz.Common.Efa.Views;
using Com.Mentz.Common.Efa.Views.Dialog;
using Com.Mentz.Common.Extensions;
using Com.Mentz.Common.Util;
using Com.Mentz.Common.Util.Helpers;
using Com.Mentz.Common.ViewModels;
using Com.Mentz.Companion.Efa.Views.Departures;
using Com.Mentz.Companion.Efa.Views.Trips;
using Com.Mentz.Companion.ViewModels.Departures;
using Com.Mentz.Companion.ViewModels.Trips;
using Mentz.Companion.Efa.Views.Result;
using Mentz.Companion.Efa.Views.Tickets;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Com.Mentz.Companion.Util
{
	/// <summary>The application: an operator's app creates its own classes in the factory methods.</summary>
	public abstract class CompanionApplication : Application, ViewModelListener
	{
		TicketingCustomizer _ticketingCustomizer;

		protected CompanionApplication()
		{
			AppConfig.Instance = new AppConfig();
		}

		public TicketingCustomizer TicketingCustomizer => _ticketingCustomizer ?? (_ticketingCustomizer = CreateTicketingCustomizer());

		public abstract DepartureHeaderViewModel CreateDepartureHeaderViewModel(Odv departurePoint, Odv referencePoint);
		public abstract DepartureViewModel CreateDepartureViewModel(DepartureViewType viewType, Departure departure);
		public abstract DepartureHeaderViewCell CreateDepartureHeaderViewCell();
		public abstract DepartureView CreateDepartureView();
		public abstract TripViewModel CreateTripViewModel(Trip trip, ViewModelListener listener);
		public abstract TripDetailOverViewViewModel CreateTripDetailOverViewViewModel(Trip trip, ViewModelListener listener);
		public abstract TripDetailOverviewView CreateTripDetailOverviewView();
		public abstract TripEventTimeHelper CreateTripEventTimeHelper(TripEvent tripEvent, TripEventVisualizer.TripEventType tripEventType);
		public abstract TicketingCustomizer CreateTicketingCustomizer();
		public abstract ExternalTicketView CreateExternalTicketView();

		public void OpenExternalTicketDialog()
		{
			var view = CreateExternalTicketView();
			view.InitLayout();
			MainPage.Navigation.PushModalAsync(new DialogPage(view));
		}
	}

	/// <summary>The departures and the trips of the EFA server's answer, with a "Tickets" menu entry.</summary>
	public class StartPage : NavigationPage
	{
		public StartPage() : base(CreateRoot())
		{
		}

		static Page CreateRoot()
		{
			var app = (CompanionApplication)Application.Current;
			var root = new TabbedPage { Children = { new DepartureMonitorPage(EfaServer.Answer), new TripResultPage(EfaServer.Answer.Trips) } };
			root.ToolbarItems.Add(new ToolbarItem { Text = "Tickets", Command = new Command(app.OpenExternalTicketDialog) }.SetAutomationProperties("StartPage.ToolbarItem.Tickets"));
			return root;
		}
	}

	public class EfaAnswer
	{
		/// <summary>The server's time.</summary>
		public DateTime? Now { get; set; }
		public Odv DeparturePoint { get; set; }
		public Odv ReferencePoint { get; set; }
		public List<Departure> Departures { get; set; } = new List<Departure>();
		public List<Trip> Trips { get; set; } = new List<Trip>();
	}

	public static class EfaServer
	{
		public static EfaAnswer Answer { get; private set; } = new EfaAnswer();

		/// <summary>Takes the server's answer from a JSON file.</summary>
		public static void Load(string path)
		{
			Answer = JsonConvert.DeserializeObject<EfaAnswer>(File.ReadAllText(path));
			DateTimeHelper.ServerTime = Answer.Now;
		}
	}
}
