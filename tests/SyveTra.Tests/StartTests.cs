/*
 * Checks the start screen printed for the sample answer and the ticket manager's stop-id lookup.
 * The theory covers four cases: a listed stop with a DIDOK number, a listed stop without one that
 * falls back to its EFA id, an unlisted stop and null.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace SyveTra.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartPageShowsTheStopItsDistanceEveryDepartureAndEveryTrip()
		{
			var output = new Phone().Output;

			Assert.Contains("#DepartureHeaderViewCell.Label.PointName \"Bahnhof\"", output);
			Assert.Contains("#DepartureHeaderViewCell.Label.DistanceText \"300 m\"", output);
			Assert.Equal(5, Regex.Matches(output, "#DepartureResultPage.View.DepartureView ").Count);
			Assert.Equal(5, Regex.Matches(output, "#TripResultPage.Trip\n").Count);
			Assert.Contains("ToolbarItem #StartPage.ToolbarItem.Tickets \"Tickets\"", output);
		}

		[Theory]
		[InlineData("1000002", "8500102")]
		[InlineData("1000004", "1000004")]
		[InlineData("2000001", null)]
		[InlineData(null, null)]
		public void MatchingListGivesTheDidokNumberElseTheEfaIdOfAListedStop(string stopId, string expected)
		{
			Assert.Equal(expected, OBDANORExternalTicketManager.CreateInstance().GetDidokOrEfaId(stopId));
		}
	}
}
