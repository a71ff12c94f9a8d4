/*
 * Checks the ticket area of trip results and the realtime times on the trip detail page against
 * the sample answer. Tests read the printed screen, build trip view models straight from
 * EfaServer.Answer.Trips, or inspect Screen.VisibleElements after tapping a trip. Several tests
 * change AppConfig or the answer itself before the step that reads it.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Com.Mentz.Common.Util;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace SyveTra.Tests
{
	public class TripTests
	{
		const string Launch = "LAUNCH ch.obdanor.ticket.action.BUY ch.obdanor.ticket\n";

		[Fact]
		public void ResultTicketAreasShowOnListedTripsAndEachHandsOnItsOwnTrip()
		{
			var phone = new Phone();
			// Only two sample trips get a ticket area, and the taps on "TicketInfo.View 1" and "2"
			// pick them in that order.
			Assert.Equal(2, Regex.Matches(phone.Output, "#TicketInfo.View ").Count);

			var first = phone.Type("tap TicketInfo.View 1", "Confirm");
			Assert.Contains("ALERT The ticket app opens to sell you the ticket. [Confirm] [Cancel]\n" + Launch
				+ "  extra departureDidokNumber=8500101\n  extra destinationDidokNumber=8500102\n", first);
			// The second area hands on its own trip's end stops, not those of the first trip.
			Assert.Contains(Launch + "  extra departureDidokNumber=8500103\n  extra destinationDidokNumber=8500105\n", phone.Type("tap TicketInfo.View 2", "Confirm"));
		}

		[Fact]
		public void TicketAreaNeedsTheTicketViewBothPublicTransportEndsListedAndNoOnDemandLeg()
		{
			var phone = new Phone();
			var trips = Com.Mentz.Companion.Util.EfaServer.Answer.Trips;
			// Builds a new view model on each call, so changes to the trip or the config made
			// between calls are picked up.
			bool ShowTickets(int index) => phone.App.CreateTripViewModel(trips[index], phone.App).ShowTickets;

			Assert.True(ShowTickets(0));
			Assert.False(ShowTickets(2));
			// Changing only the first leg's MotType makes the area appear, so that leg's mode type
			// alone was hiding it.
			trips[2].PartialTrips[0].Line.MotType = 5;
			Assert.True(ShowTickets(2));
			Assert.False(ShowTickets(3));
			Assert.False(ShowTickets(4));
			// The global flag hides the area even on a trip that qualified above.
			AppConfig.Instance.TripView_ShowTicketView = false;
			Assert.False(ShowTickets(0));
		}

		[Fact]
		public void DetailPageShowsTheTicketAreaInRowOneAndHandsOnItsTrip()
		{
			var phone = new Phone();
			phone.Type("tap TripResultPage.Trip 1");
			// Single also fails if the area appears more than once.
			var area = Screen.VisibleElements().Select(e => e.Element).Single(e => e.AutomationId == "TicketInfo.View");
			// The area's parent sits in grid row 1 and spans two columns.
			Assert.Equal(1, Grid.GetRow((BindableObject)area.Parent));
			Assert.Equal(2, Grid.GetColumnSpan((BindableObject)area.Parent));

			var output = phone.Type("tap TicketInfo.View", "Confirm");
			Assert.Contains(Launch + "  extra departureDidokNumber=8500101\n  extra destinationDidokNumber=8500102\n", output);
		}

		[Fact]
		public void DetailTimesShowRealtimeAsMainTimeWithTheOnTimeHintInTheDelaysColour()
		{
			var output = new Phone().Type("tap TripResultPage.Trip 1");

			Assert.Contains("#TripEventVisualizer.Label.Departure \"10:04 Bahnhof\"", output);
			Assert.Contains("#TripEventVisualizer.Label.Arrival \"10:14 Marktplatz\"", output);
			// No separate realtime label is printed, because the realtime value is shown as the
			// main time.
			Assert.DoesNotContain("TripEventVisualizer.Label.Realtime", output);
			Assert.Contains("Image #ContentView.View.RealtimeHint.Image.PlannedTimeNotify image=realtime_ontime.svg", output);
			var hints = Regex.Matches(output, "Label #ContentView.View.PlannedTimeHint.Label.PlannedTimeNotify \"Realtime\" color=(\\S+)");
			// The two on-time hints print in different colours, in the order of the trip's legs.
			Assert.Equal(new[] { "#FF008000", "#FFFFA500" }, hints.Select(m => m.Groups[1].Value));
		}

		[Fact]
		public void OnTimeHintTakesTheSecondaryColourWithoutColouredLabelsAndNoIconWithoutItsFlag()
		{
			var phone = new Phone();
			// These settings change after start-up but before the detail page is built by the tap,
			// so that page uses them.
			AppConfig.Instance.Trips_RealtimeDisplayConfig.UseColoredTimeLabel = false;
			AppConfig.Instance.Trips_RealtimeDisplayConfig.ShowPlannedTimeHintIcon = false;

			var output = phone.Type("tap TripResultPage.Trip 1");
			Assert.Contains("PlannedTimeNotify \"Realtime\" color=#FF666666", output);
			Assert.DoesNotContain("Image #ContentView.View.RealtimeHint.Image.PlannedTimeNotify", output);
		}
	}
}
