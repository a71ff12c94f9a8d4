/*
 * Drives the app through the Phone helper, which loads the sample EFA answer, starts the main
 * activity and records everything the screen prints. The tests then check departure rows in that
 * text, or in view models and views built through the running App. Several tests change shared
 * static state such as AppConfig.Instance, EfaServer.Answer or Device.PlatformServices between
 * starting the Phone and the step that reads it, which is why the assembly turns off parallel test
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Com.Mentz.Common.Efa.Basic;
using Com.Mentz.Common.Util;
using Com.Mentz.Companion.ViewModels.Departures;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace SyveTra.Tests
{
	public class DepartureTests
	{
		/// <summary>
		/// Printed row prefix up to the spoken text, so a match pins both the view and the whole
		/// accessibility string that follows.
		/// </summary>
		const string Row = "OBDANORDepartureView #DepartureResultPage.View.DepartureView spoken=";
		/// <summary>
		/// The trailing space lets Texts cut off the id and keep only the quoted label text.
		/// </summary>
		const string Hint = "#DepartureResultPage.View.DepartureView.Grid.HintLayout.Label.Hint ";
		const string RealtimeHint = "#DepartureResultPage.View.DepartureView.Grid.RealTimeLayout.Label.Hint ";
		/// <summary>
		/// The first sample note cut to exactly 60 characters plus "...", the same limit checked in
		/// the hint test.
		/// </summary>
		const string Cut = "Construction works at Marktplatz: the stop moves to the Sees...";

		[Fact]
		public void RowsShowHintsRealtimeHintsAndSpokenNames()
		{
			var output = new Phone().Output;

			// Each spoken row ends with the row's hint text, or with a bare space when the row has
			// none.
			Assert.Contains(Row + $"\"Departure Bus 1 towards Spital, platform A, in 4 min, at 10:04. {Cut}\"", output);
			Assert.Contains(Row + "\"Departure Bus 2 towards Seestrasse, platform B, in 11 min, at 10:11. Several notes for this departure\"", output);
			Assert.Contains(Row + "\"Departure Bus 3 towards Industrie, platform A, in 12 min, canceled. \"", output);
			Assert.Contains(Row + "\"Departure Tram 4 towards Waldweg, in 15 min, at 10:15. \"", output);
			// A departure 1156 minutes away also names its date.
			Assert.Contains(Row + "\"Departure Bus 1 towards Spital, platform A, in 1156 min, on 14.12.2026, at 05:16. \"", output);
			// Only two of the five rows print a hint label, and they appear in print order.
			Assert.Equal(new[] { $"\"{Cut}\"", "\"Several notes for this departure\"" }, Texts(output, Hint));
			// One realtime hint per row, in print order, so the third (canceled) row reads
			// "Canceled".
			Assert.Equal(new[] { "\"Planned time, no realtime data\"", "\"Realtime: +3 min\"", "\"Canceled\"", "\"On time\"", "\"Realtime: +6 min\"" }, Texts(output, RealtimeHint));
		}

		/// <summary>
		/// Keeps each output line that holds the id, takes the text after it and drops the grey
		/// colour suffix, so a line ending in "\"On time\" color=#FF808080" yields "\"On time\"".
		/// Labels in any other colour keep their suffix.
		/// </summary>
		static IEnumerable<string> Texts(string output, string id) =>
			output.Split('\n').Where(line => line.Contains(id)).Select(line => line.Substring(line.IndexOf(id) + id.Length).Replace(" color=#FF808080", ""));

		[Fact]
		public void HintIsCutPastTheLimitAndSeveralOrTooLowNotesGiveTheWarning()
		{
			var phone = new Phone();
			// Builds a departure view model for a departure that carries only the given notes.
			string HintText(params Note[] notes) => phone.App.CreateDepartureViewModel(DepartureViewType.DepartureView, new Departure { Notes = notes.ToList() }).HintText;

			// Markup and the trailing space are removed, and exactly 60 characters stay uncut.
			Assert.Equal(new string('a', 60), HintText(new Note { Header = "<i>" + new string('a', 60) + "</i> ", Priority = "verylow" }));
			// "&amp;" becomes "&", so the text is 61 characters long; it is cut to the first 60
			// and "..." is appended.
			Assert.Equal(new string('a', 59) + "&...", HintText(new Note { Header = new string('a', 59) + "&amp;b", Priority = "high" }));
			// A single note with an unknown priority gives the same warning text as several notes.
			Assert.Equal("Several notes for this departure", HintText(new Note { Header = "x", Priority = "unknown" }));
			// With no notes the hint is empty, not null.
			Assert.Equal("", HintText());
		}

		[Fact]
		public void MoreViewRowIsSpokenAsItsLabel()
		{
			var phone = new Phone();
			// A MoreView row needs no departure and is spoken as its label.
			Assert.Equal("More departures", phone.App.CreateDepartureViewModel(DepartureViewType.MoreView, null).AccessibilityName);
		}

		[Fact]
		public void RealtimeLineIsLeftOutWithAllFourHintsOffAndIconsFollowTheirFlags()
		{
			var phone = new Phone();
			var config = AppConfig.Instance.Departures_RealtimeDisplayConfig;
			// Builds a fresh departure view on each call, so config changes made before a call
			// show up in its ids.
			IEnumerable<string> Ids() => ((IElementController)phone.App.CreateDepartureView()).Descendants().Select(e => e.AutomationId);
			// With all four hint flags off, the whole realtime layout is left out.
			config.ShowOnTimeHint = config.ShowPlannedTimeHint = config.ShowRealtimeMonitoredHint = config.ShowCancellationHint = false;
			Assert.DoesNotContain("DepartureResultPage.View.DepartureView.Grid.RealTimeLayout", Ids());

			// Turning on a single hint brings the layout back, while the icon flags separately
			// remove each icon.
			config.ShowCancellationHint = true;
			config.ShowPlannedTimeHintIcon = false;
			AppConfig.Instance.Disruptions_HideNotifyIcon = true;
			var ids = Ids().ToList();
			Assert.Contains("DepartureResultPage.View.DepartureView.Grid.RealTimeLayout.Label.Hint", ids);
			Assert.DoesNotContain("DepartureResultPage.View.DepartureView.Grid.RealTimeLayout.Image.HintIcon", ids);
			Assert.Contains("DepartureResultPage.View.DepartureView.Grid.HintLayout.Label.Hint", ids);
			Assert.DoesNotContain("DepartureResultPage.View.DepartureView.Grid.HintLayout.Image.HintIcon", ids);
		}

		[Fact]
		public void HeaderCartAsksAndOnlyConfirmLaunchesTheTicketAppWithTheStop()
		{
			var phone = new Phone();
			// The second line answers the alert that the tap raises.
			var confirmed = phone.Type("tap DepartureHeaderViewCell.Image.ShoppingCart", "Confirm");
			// The trailing "==" shows that the screen is printed again after the launch.
			Assert.Contains("ALERT The ticket app opens to sell you the ticket. [Confirm] [Cancel]\nLAUNCH ch.obdanor.ticket.action.BUY ch.obdanor.ticket\n  extra departureDidokNumber=8500101\n==", confirmed);

			// The same Phone is reused; Type returns only the output printed since the call.
			var canceled = phone.Type("tap DepartureHeaderViewCell.Image.ShoppingCart", "Cancel");
			Assert.Contains("ALERT", canceled);
			Assert.DoesNotContain("LAUNCH", canceled);
		}

		[Fact]
		public void HeaderCartIsHiddenForAnUnlistedStop()
		{
			// The change runs before the app starts, so the page is first built for the unlisted
			// stop.
			var output = new Phone(answer => answer.DeparturePoint.Id = "2000001").Output;
			Assert.Contains("#DepartureHeaderViewCell.Label.PointName \"Bahnhof\"", output);
			Assert.DoesNotContain("DepartureHeaderViewCell.Image.ShoppingCart", output);
		}

		[Fact]
		public void OnIosTheHeaderOpensTheAppStoreLinkWithTheStationId()
		{
			// The platform is switched after start-up, and the later tap takes the iOS branch.
			var phone = new Phone();
			((PlatformServices)Device.PlatformServices).RuntimePlatform = Device.iOS;

			var output = phone.Type("tap DepartureHeaderViewCell.Image.ShoppingCart", "Confirm");
			// On iOS the store link is launched, and the stop travels as departureStationID.
			Assert.Contains("LAUNCH itms-apps://itunes.apple.com/app/id1000000001 obdanorticket\n  extra departureStationID=8500101\n", output);
		}
	}
}
