/*
 * Customises the two optional hint areas of a departure entry. GetRealtimeHint builds nothing when
 * all four realtime hint flags in AppConfig are off. Otherwise it returns a grid whose visibility,
 * icon and text are bound to IsRealtimeHintLayoutVisible, RealtimeHintImageSource and
 * RealtimeHintText. GetAddInfo always returns a grid bound to IsHintLayoutVisible and HintText,
 * with a priority icon column unless Disruptions_HideNotifyIcon is set. Configuration is read each
 * time these overrides run, so the layout follows the config values at build time.
 */
using Com.Mentz.Companion.Efa.Views.Departures;
using Com.Mentz.Common.Extensions;
using Com.Mentz.Common.Util;
using Com.Mentz.Common.Views;
using Xamarin.Forms;

namespace SyveTra.Views
{
	public class OBDANORDepartureView : DepartureView
	{
		/// <summary>
		/// Adds nothing to the base constructor.
		/// </summary>
		public OBDANORDepartureView() : base()
		{
		}

		protected override View GetRealtimeHint()
		{
			// Null is returned only when every one of these four flags is false; any single true
			// flag builds the grid. ShowPlannedTimeHintIcon plays no part in this check.
			if (!AppConfig.Instance.Departures_RealtimeDisplayConfig.ShowOnTimeHint
			   && !AppConfig.Instance.Departures_RealtimeDisplayConfig.ShowPlannedTimeHint
			   && !AppConfig.Instance.Departures_RealtimeDisplayConfig.ShowRealtimeMonitoredHint
			   && !AppConfig.Instance.Departures_RealtimeDisplayConfig.ShowCancellationHint)
			{
				return null;
			}

			var topGrid = new Grid
			{
				Margin = MentzThickness.Thickness(5, 0, 0, 5),
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Fill,
			}.SetAutomationProperties("DepartureResultPage.View.DepartureView.Grid.RealTimeLayout");
			// Even after the grid is built, the binding still decides whether it shows for a given
			// departure.
			topGrid.SetBinding(VisualElement.IsVisibleProperty, "IsRealtimeHintLayoutVisible");

			topGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

			var imageView = new Image
			{
				HeightRequest = 20,
				WidthRequest = 20,
				VerticalOptions = LayoutOptions.Start,
				Margin = MentzThickness.Thickness(0, 0, 4, 0),
				IsOpaque = true
			}.SetAutomationProperties("DepartureResultPage.View.DepartureView.Grid.RealTimeLayout.Image.HintIcon");
			// The image is always created, but it is attached only in the icon branch below.
			imageView.SetBinding(Image.SourceProperty, "RealtimeHintImageSource");

			var textView = new Label()
			{
				VerticalOptions = LayoutOptions.Fill,
				HorizontalOptions = LayoutOptions.Fill,
				HorizontalTextAlignment = TextAlignment.Start,
				Style = Application.Current.Resources["LabelMediumStyle"] as Style,
				LineBreakMode = LineBreakMode.WordWrap,
				TextColor = Color.Gray
			}.SetAutomationProperties("DepartureResultPage.View.DepartureView.Grid.RealTimeLayout.Label.Hint");
			textView.SetBinding(Label.TextProperty, "RealtimeHintText");

			// With the icon, the fixed 24-unit column fits the 20-unit image plus its 4-unit right
			// margin, and the text takes the star column. Without it, a single star column holds
			// the text and the image is discarded.
			if (AppConfig.Instance.Departures_RealtimeDisplayConfig.ShowPlannedTimeHintIcon)
			{
				topGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(24, GridUnitType.Absolute) });
				topGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
				topGrid.Children.Add(imageView, 0, 0);
				topGrid.Children.Add(textView, 1, 0);
			}
			else
			{
				topGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
				topGrid.Children.Add(textView, 0, 0);
			}			

			return topGrid;
		}

		protected override View GetAddInfo()
		{
			var topGrid = new Grid
			{
				Margin = MentzThickness.Thickness(5, 0, 0, 5),
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Fill,
			}.SetAutomationProperties("DepartureResultPage.View.DepartureView.Grid.HintLayout");
			topGrid.SetBinding(VisualElement.IsVisibleProperty, "IsHintLayoutVisible");

			Label hintTextView;
			// This flag only chooses the column layout and whether a priority icon is added.
			if (!AppConfig.Instance.Disruptions_HideNotifyIcon)
			{
				// Here too, 24 units equals the 20-unit image plus its 4-unit right margin.
				topGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(24, GridUnitType.Absolute) });
				topGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
				topGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

				var imageView = new Image
				{
					HeightRequest = 20,
					WidthRequest = 20,
					VerticalOptions = LayoutOptions.Start,
					Margin = MentzThickness.Thickness(0, 0, 4, 0),
					IsOpaque = true
				}.SetAutomationProperties("DepartureResultPage.View.DepartureView.Grid.HintLayout.Image.HintIcon");
				// Bound to NotifyPriorityImageSource, which is separate from the realtime hint's
				// image.
				imageView.SetBinding(Image.SourceProperty, "NotifyPriorityImageSource");
				// Added with no row or column set, so the icon lands in row 0, column 0.
				topGrid.Children.Add(imageView);
			}
			else
			{
				// With the icon hidden, no image is created and the grid gets a single auto-width
				// column.
				topGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
				topGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
			}

			hintTextView = new Label()
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.Fill,
				HorizontalTextAlignment = TextAlignment.Start,
				Style = Application.Current.Resources["LabelMediumStyle"] as Style,
				LineBreakMode = LineBreakMode.WordWrap,
				TextColor = Color.Gray
			}.SetAutomationProperties("DepartureResultPage.View.DepartureView.Grid.HintLayout.Label.Hint");
			// The hint text is given column 1 in both branches.
			hintTextView.SetValue(Grid.ColumnProperty, 1);
			// Word wrapping together with the auto-height row lets a long hint grow to several
			// lines.
			hintTextView.SetBinding(Label.TextProperty, "HintText");
			topGrid.Children.Add(hintTextView);

			return topGrid;
		}
	}
}
