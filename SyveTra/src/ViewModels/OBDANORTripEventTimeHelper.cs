/*
 * Customizes how a trip event's time is shown in trip details. The displayed time is the realtime
 * one, and realtime is not shown below the planned time. The on-time hint is a padded grid holding
 * a label and, if configured, a realtime icon. When colored labels are enabled, the label's colour
 * follows the gap between realtime and planned time in minutes.
 */
using Com.Mentz.Companion.Efa.Views.Trips;
using Com.Mentz.Common.Efa.Basic;
using Com.Mentz.Common.Efa.Realtime;
using Com.Mentz.Common.Extensions;
using Com.Mentz.Common.I18n;
using Com.Mentz.Common.Util;
using Com.Mentz.Common.Util.Helpers;
using Com.Mentz.Common.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Image = Xamarin.Forms.Image;

namespace SyveTra.ViewModels
{
    public class OBDANORTripEventTimeHelper : TripEventTimeHelper
    {
        public OBDANORTripEventTimeHelper(TripEvent tripEvent, TripEventVisualizer.TripEventType tripEventType) : base(tripEvent, tripEventType)
        {
        }
       

        #region TripDetailTimeStackLayout
        public override System.DateTime GetDateTime()
        {
            return GetRealtimeDateTime();
        }

        /// <summary>
        /// Always false for this helper, whatever realtime data the event carries.
        /// </summary>
        public override bool ShowRealtimeBelowPlannedTime()
        {
            return false;
        }

        public override View GetOnTimeHint()
        {
            var grid = new Grid { Padding = new Thickness(0, 10, 0, 0) };
            grid.SetAutomationProperties("ContentView.View.PlannedTimeHint");

            var imageRealtime = new Image { WidthRequest = 20, Source = ImageHelper.GetImageSource("realtime_ontime", true) };
            imageRealtime.SetAutomationProperties("ContentView.View.RealtimeHint.Image.PlannedTimeNotify");
            // Both icon and label are taken out of the accessibility tree, so screen readers do
            // not announce them as separate elements.
            imageRealtime.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);

            var labelRealtime = new Label { Style = Application.Current.Resources["LabelSmallStyle"] as Style, TextColor = (Color)Application.Current.Resources["TripDetailSecondaryTextColor"], Text = I18n.Get("TripDetail_OnTimeHint"), Margin = MentzThickness.Thickness(5, 0, 0, 0) };
            labelRealtime.SetAutomationProperties("ContentView.View.PlannedTimeHint.Label.PlannedTimeNotify");
            labelRealtime.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);

            if (AppConfig.Instance.Trips_RealtimeDisplayConfig.UseColoredTimeLabel)
            {
                var realtimeTime = GetRealtimeTimestamp();
                var plannedTime = GetPlannedTimestamp();
                // The difference is realtime minus planned. For example, 10:07 realtime against
                // 10:04 planned gives a three-minute span, which GetMinutes converts to the value
                // passed to GetRealtimeColor. That colour replaces the secondary text colour set
                // above.
                var diff = DateTimeHelper.GetMinutes(realtimeTime - plannedTime);
                var realtimeCustomizer = new RealtimeCustomizer();
                labelRealtime.TextColor = realtimeCustomizer.GetRealtimeColor(diff);
            }

            if (AppConfig.Instance.Trips_RealtimeDisplayConfig.ShowPlannedTimeHintIcon)
            {
                // With the icon, an auto-width column holds it and the label takes the remaining
                // width. Without it, the image built above is never added to the grid.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.Children.Add(imageRealtime, 0, 0);
                grid.Children.Add(labelRealtime, 1, 0);
            }
            else
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.Children.Add(labelRealtime, 0, 0);
            }

            return grid;
        }
        #endregion TripDetailTimeStackLayout
    }
}
