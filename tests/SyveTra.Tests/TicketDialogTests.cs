/*
 * Opens the ticket dialog from the start-page toolbar and checks both of its buttons. Type returns
 * only the output printed since the call, so each StartsWith sees the first screen drawn after the
 * tap.
 */
using Xunit;

namespace SyveTra.Tests
{
	public class TicketDialogTests
	{
		[Fact]
		public void TicketsEntryOpensTheDialogAndConfirmLaunchesTheTicketAppAndCloses()
		{
			var phone = new Phone();
			var dialog = phone.Type("tap StartPage.ToolbarItem.Tickets");
			Assert.StartsWith("== DialogPage\n", dialog);
			Assert.Contains("Label #ExternalTicketView.Label.Hint \"The ticket app opens to sell you the ticket.\" color=#FFFFFFFF", dialog);
			Assert.Contains("MentzButton #ExternalTicketView.Button.Confirm \"Confirm\"", dialog);

			Assert.StartsWith("LAUNCH ch.obdanor.ticket.action.BUY ch.obdanor.ticket\n== TabbedPage\n", phone.Type("tap ExternalTicketView.Button.Confirm"));
		}

		[Fact]
		public void CancelOnlyClosesTheDialog()
		{
			var phone = new Phone();
			phone.Type("tap StartPage.ToolbarItem.Tickets");
			Assert.StartsWith("== TabbedPage\n", phone.Type("tap ExternalTicketView.Button.Cancel"));
		}
	}
}
