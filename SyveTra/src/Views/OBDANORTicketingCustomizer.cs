/*
 * Builds the tap targets that start a ticket purchase for a trip. In the trip overview this is a
 * compact area with an optional shopping-cart icon; in the trip detail overview it is a full-width
 * grey bar with icon, text and arrow. Both attach a tap recognizer bound to the shared
 * TicketClickCommand, with the trip as parameter. On tap, HandleTicketShopClick asks for
 * confirmation and launches an external ticketing app. It passes the IDs the ticket manager maps
 * from the trip's first public transport stop and last destination stop, with keys and launch
 * targets chosen per platform.
 */
using SyveTra.Views;
using System;
using System.Windows.Input;
using Com.Mentz.Common.Efa.Basic;
using Com.Mentz.Common.Efa.Views;
using Com.Mentz.Common.Extensions;
using Com.Mentz.Common.I18n;
using Com.Mentz.Common.Util;
using Com.Mentz.Common.Util.Helpers;
using Com.Mentz.Common.Views;
using Xamarin.Forms;

namespace SyveTra.Views
{
    public class OBDANORTicketingCustomizer : TicketingCustomizer
    {
        /// <summary>
        /// Replaced by a new instance from CreateInstance on every click, then read again once the
        /// user confirms.
        /// </summary>
        private OBDANORExternalTicketManager _ticketManager;
        private Command _shoppingCartClickedCommand;
        public ICommand TicketClickCommand
        {
            get
            {
                // The command is created once and reused, so every view built by this customizer
                // shares the same command instance; each view hands it its own trip as parameter.
                if (_shoppingCartClickedCommand == null) _shoppingCartClickedCommand = new Command<Trip>(trip => { HandleTicketShopClick(trip); });
                return _shoppingCartClickedCommand;
            }
        }
        /// <summary>
        /// Returns null when the ticket view is switched off in the app config, so callers must
        /// handle a missing layout.
        /// </summary>
        public override Layout<View> GetTicketInfoForTripOverview(Trip trip, ICommand ticketButtonClickedCommand)
        {
            if (!AppConfig.Instance.TripView_ShowTicketView)
            {
                return null;
            }

            var stackLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = MentzThickness.Thickness(15, 0, 0, 0)
            };

            // Without the cart icon, the stack has no children but still gets the tap recognizer
            // and accessibility label.
            if (AppConfig.Instance.TripView_ShowShoppingCartIcon)
            {
                var shoppingCartImage = new Image()
                {
                    Source = ImageHelper.GetImageSource("shopping_cart", true),
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 30,
                    WidthRequest = 30,
                    Margin = MentzThickness.Thickness(6, 0, 0, 0)
                };
                stackLayout.Children.Add(shoppingCartImage);
            }

            var tapGestureRecognizer = new TapGestureRecognizer();
            // Tapping anywhere in the stack sends this trip to TicketClickCommand.
            tapGestureRecognizer.Command = TicketClickCommand;
            tapGestureRecognizer.CommandParameter = trip;
            stackLayout.GestureRecognizers.Add(tapGestureRecognizer);
            stackLayout.SetAutomationProperties("TicketInfo.View", I18n.Get("Accessibility_PurchaseTicket"));

            return stackLayout;
        }

        /// <summary>
        /// Unlike the overview, this ignores the ticket view config flag.
        /// </summary>
        public override Layout<View> GetTicketInfoForTripDetailOverview(Trip trip, ICommand ticketButtonClickedCommand)
        {
            var grid = new Grid
            {
                BackgroundColor = Color.LightGray,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10, 10, 0, 10)
            };
            // The star column holds the cart icon and text, and the fixed 32-unit column holds the
            // right arrow. The single auto-height row fits the taller of the two.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32, GridUnitType.Absolute) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent
            };

            var shoppingCartImage = new Image()
            {
                Source = ImageHelper.GetImageSource("shopping_cart", true),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HeightRequest = 30,
                WidthRequest = 30,
                Margin = MentzThickness.Thickness(0, 0, 6, 0)
            };
            stackLayout.Children.Add(shoppingCartImage);
            var ticketInfoLabel = new Label()
            {
                Style = Application.Current.Resources["LabelMediumStyle"] as Style,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Text = I18n.Get("ClickForMoreTicketInfo")
            };
            stackLayout.Children.Add(ticketInfoLabel);

            grid.Children.Add(stackLayout, 0, 0);

            var rightArrowImage = new Image()
            {
                Source = ImageHelper.GetImageSource("arrow_right"),
                HeightRequest = 16,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = MentzThickness.Thickness(0, 0, 12, 0),
                Aspect = Aspect.AspectFit
            };
            grid.Children.Add(rightArrowImage, 1, 0);

            // The recognizer sits on the whole grid, so tapping the icon, the text or the arrow
            // starts the same purchase flow for this trip.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Command = TicketClickCommand;
            tapGestureRecognizer.CommandParameter = trip;
            grid.GestureRecognizers.Add(tapGestureRecognizer);
            grid.SetAutomationProperties("TicketInfo.View", I18n.Get("Accessibility_PurchaseTicket"));

            return grid;
        }

        private void HandleTicketShopClick(Trip trip)
        {
            // Without a registered IOpenExternalApp nothing happens, not even the confirmation
            // alert.
            var openExternalApp = DependencyService.Get<Com.Mentz.Common.Util.IOpenExternalApp>();
            if (openExternalApp != null)
            {
                _ticketManager = OBDANORExternalTicketManager.CreateInstance();
                var parameter = new System.Collections.Generic.Dictionary<string, string>();
                // The alert is shown on the main thread, and the launch happens only after the
                // user confirms, inside the same callback.
                Device.BeginInvokeOnMainThread(async () => 
                {
                    var alert = await Application.Current.MainPage.DisplayAlert(null, I18n.Get("Ticket_Purchase_Hint"), I18n.Get("Confirm"), I18n.Get("Cancel"));
                    if (alert)
                    {
                        if (Device.RuntimePlatform == "Android")
                        {
                            // Android passes both stops under departure and destination number
                            // keys and launches by intent action and package name. iOS uses
                            // station ID keys with the App Store link and app name. Other
                            // platforms launch nothing.
                            parameter.Add("departureDidokNumber", _ticketManager.GetDidokOrEfaId(trip.FirstPublicTransportStop.Id));
                            parameter.Add("destinationDidokNumber", _ticketManager.GetDidokOrEfaId(trip.LastDestinationStop.Id));
                            openExternalApp.Launch(_ticketManager.IntentAction,_ticketManager.PackageName,parameter);
                        }
                        else if (Device.RuntimePlatform == "iOS")
                        {
                            parameter.Add("departureStationID", _ticketManager.GetDidokOrEfaId(trip.FirstPublicTransportStop.Id));
                            parameter.Add("destinationStationID", _ticketManager.GetDidokOrEfaId(trip.LastDestinationStop.Id));
                            openExternalApp.Launch(_ticketManager.AppStoreLink, _ticketManager.AppNameIOS,parameter);

                        }
                    }
                });
            }
           
        }
    }
}
