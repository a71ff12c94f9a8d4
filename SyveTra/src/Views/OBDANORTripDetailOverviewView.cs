/*
 * Adds the ticket area to the trip detail overview as a content view whose visibility, content and
 * tap command all come from bindings on the view's binding context.
 */
using Com.Mentz.Companion.Efa.Views.Trips;
using Com.Mentz.Companion.Util;
using Com.Mentz.Common.Efa.Basic;
using Com.Mentz.Common.Util;
using Com.Mentz.Common.Util.Helpers;
using Com.Mentz.Common.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SyveTra.Views
{
    public class OBDANORTripDetailOverviewView : TripDetailOverviewView
    {
        #region Tickets
        protected override void AddTicketInfo()
        {
            var ticketInfoContentView = new ContentView();
            ticketInfoContentView.SetBinding(IsVisibleProperty, "ShowTickets");
            ticketInfoContentView.SetBinding(ContentProperty, "TicketInfoLayout");
            ticketInfoContentView.HorizontalOptions = LayoutOptions.FillAndExpand;
            // Occupies row 1 and spans two columns of _rootGrid.
            ticketInfoContentView.SetValue(Grid.RowProperty, 1);
            ticketInfoContentView.SetValue(Grid.ColumnSpanProperty, 2);
            var tapGestureRecognizer = new TapGestureRecognizer();
            // The tap command is resolved by binding, separately from any command the bound
            // TicketInfoLayout attaches to its own children.
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "TicketButtonClickedCommand");
            ticketInfoContentView.GestureRecognizers.Add(tapGestureRecognizer);
            _rootGrid.Children.Add(ticketInfoContentView);
        }
        #endregion 
    }
}
