/*
 * Decides whether a trip row offers tickets, using the same setting and first/last stop id checks
 * as the detail overview plus one exclusion: a trip with any partial trip whose line has MotType
 * 10 never shows tickets.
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
	public class OBDANORTripViewModel : TripViewModel
	{
		public OBDANORTripViewModel (Trip trip, ViewModelListener listener) : base (trip, listener)
		{
		}

		/// <summary>
		/// Returns true to display the ticket view; otherwise false.
		/// </summary>
		public override bool ShowTickets {
			get {
				if (AppConfig.Instance.TripView_ShowTicketView && !IsExcludedFromTicket() && IsDestinationInMatchingList() && IsOriginInMatchingList()) {
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Scans the partial trips and stops at the first one with MotType 10, while a null Trip
		/// counts as not excluded.
		/// </summary>
		private bool IsExcludedFromTicket() {
			if (Trip == null) {
				return false;
			}
			foreach (var pTrip in Trip.PartialTrips) {
				if (pTrip.Line.MotType == 10) {
					return true;
				}
			}
			return false;
		}

		private bool IsOriginInMatchingList()
		{
			// GetDidokOrEfaId must return a non-null value for the stop id, and without a first
			// public transport stop the origin check fails.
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
