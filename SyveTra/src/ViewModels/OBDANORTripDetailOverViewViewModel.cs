/*
 * Decides whether a trip's detail overview offers tickets. ShowTickets needs the app-wide
 * ticket-view setting, and OBDANORExternalTicketManager must resolve an id for both the first and
 * the last public transport stop.
 */
using Com.Mentz.Common.Efa.Basic;
using Com.Mentz.Common.I18n;
using Com.Mentz.Common.Util;
using Com.Mentz.Common.ViewModels;
using Xamarin.Forms;

using Com.Mentz.Common.Extensions;
using Com.Mentz.Companion.ViewModels.Trips;

namespace SyveTra.ViewModels
{
	public class OBDANORTripDetailOverViewViewModel : TripDetailOverViewViewModel
	{
		public OBDANORTripDetailOverViewViewModel (Trip trip, ViewModelListener listener) : base (trip, listener)
		{
		}

		public override bool ShowTickets {
			get {
				// The config flag is tested first, so the stop lookups and their manager instances
				// are skipped when tickets are turned off.
				if (AppConfig.Instance.TripView_ShowTicketView && IsDestinationInMatchingList() && IsOriginInMatchingList()) {
					return true;
				}
				return false;
			}
		}

		private bool IsOriginInMatchingList()
		{
			// A new manager is created for each check, and a missing stop counts as no match.
			var ticketManager = new OBDANORExternalTicketManager();
			if(Trip.FirstPublicTransportStop != null && ticketManager.GetDidokOrEfaId(Trip.FirstPublicTransportStop.Id) != null)
			{
				return true;
			}		
			return false;
		}

		private	bool IsDestinationInMatchingList() {
			var ticketManager = new OBDANORExternalTicketManager();
			if (Trip.LastPublicTransportDestinationStop != null && ticketManager.GetDidokOrEfaId(Trip.LastPublicTransportDestinationStop.Id) != null) {
				return true;
			}
			return false;
		}


	}
}
