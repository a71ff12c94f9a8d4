/*
 * Decides whether a departure header offers ticket purchase and, on tap, hands the departure stop
 * to an external ticketing app. ShowTickets needs both the app-wide ticket view flag and a
 * non-null result from the ticket manager's GetDidokOrEfaId for the departure point's Id.
 * TicketClickCommand runs HandleTicketShopClick, which asks the user to confirm on the main thread
 * and then launches the external app with platform-specific parameters built from StopId.
 */
using Com.Mentz.Companion.ViewModels.Departures;
using Com.Mentz.Common.Efa.Basic;
using Com.Mentz.Common.Util;
using Com.Mentz.Common.ViewModels.Binding;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Com.Mentz.Common.I18n;

namespace SyveTra.ViewModels
{
    public class OBDANORDepartureHeaderViewModel : DepartureHeaderViewModel
    {
        /// <summary>
        /// Created lazily by TicketClickCommand and reused for every later read.
        /// </summary>
        private Command _shoppingCartClickedCommand;
        private OBDANORExternalTicketManager _ticketManager;
        string _stopId = "";
        public OBDANORDepartureHeaderViewModel(Odv departurePoint, Odv referencePoint) : base(departurePoint, referencePoint)
        {
        }
        #region Ticketing
        public ICommand TicketClickCommand
        {
            get
            {
                if (_shoppingCartClickedCommand == null) _shoppingCartClickedCommand = new Command(() => { HandleTicketShopClick(); });
                return _shoppingCartClickedCommand;
            }
        }

        /// <summary>
        /// While DeparturePoint is non-null, the getter returns its Id and stores it in _stopId. A
        /// value written through the setter is therefore only returned when there is no departure
        /// point.
        /// </summary>
        public string StopId
        {
            get
            {
                if (DeparturePoint != null)
                {
                    _stopId = DeparturePoint.Id;
                }
                return _stopId;
            }
            set
            {
                _stopId = value;
                OnPropertyChanged("StopId");
            }
        }
        public bool ShowTickets
        {
            get
            { 
                // Recomputed on each read. The matching check builds a new ticket manager every
                // time, so every binding read repeats that lookup.
                if (AppConfig.Instance.TripView_ShowTicketView && IsDeparturePointInMatchingList())
                {
                    return true;
                }
                return false;
            }
        }


        /// <summary>
        /// True only when there is a departure point and the ticket manager maps its Id to a
        /// non-null value.
        /// </summary>
        private bool IsDeparturePointInMatchingList()
        {
            if (DeparturePoint == null)
            {
                return false;
            }

            var manager = new OBDANORExternalTicketManager();
            if (manager.GetDidokOrEfaId(DeparturePoint.Id) != null)
            {
                return true;
            }
            return false;
        }
        #endregion Ticketing

        private void HandleTicketShopClick() {

            // If no IOpenExternalApp implementation is registered, the click does nothing, not
            // even the alert.
            var openExternalApp = DependencyService.Get<Com.Mentz.Common.Util.IOpenExternalApp>();
            if (openExternalApp != null)
            {
                _ticketManager = OBDANORExternalTicketManager.CreateInstance();
                // A fresh dictionary is built per click, so the single Add below never meets an
                // existing key.
                var parameter = new System.Collections.Generic.Dictionary<string, string>();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // DisplayAlert returns true only when Confirm is chosen. Cancel ends the click
                    // without launching anything.
                    var alert = await Application.Current.MainPage.DisplayAlert(null, I18n.Get("Ticket_Purchase_Hint"), I18n.Get("Confirm"), I18n.Get("Cancel"));
                    if (alert)
                    {
                        // Android and iOS use different parameter keys and launch targets. On any
                        // other platform a confirmed click has no effect.
                        if (Device.RuntimePlatform == "Android")
                        {
                            parameter.Add("departureDidokNumber", _ticketManager.GetDidokOrEfaId(StopId));
                            openExternalApp.Launch(_ticketManager.IntentAction, _ticketManager.PackageName, parameter);
                        }
                        else if (Device.RuntimePlatform == "iOS")
                        {
                            parameter.Add("departureStationID", _ticketManager.GetDidokOrEfaId(StopId));
                            openExternalApp.Launch(_ticketManager.AppStoreLink, _ticketManager.AppNameIOS, parameter);
                        }

                    }
                });
            }
        }
    }
}
