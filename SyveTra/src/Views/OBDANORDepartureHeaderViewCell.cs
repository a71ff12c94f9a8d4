/*
 * Builds the header row shown above a group of departures. The grid has two rows and two columns:
 * the stop name sits on the left, a tappable ticket icon and the distance text sit on the right,
 * and a thin divider fills the row below. InitHeaderView overrides the base cell's hook and
 * assigns the finished grid to View. All content comes from bindings under "Header" on the cell's
 * binding context, so the visible values depend entirely on what that context provides.
 */
using Com.Mentz.Companion.Efa.Views.Departures;
using Com.Mentz.Common.Views;
using Com.Mentz.Common.I18n;
using Xamarin.Forms;
using Com.Mentz.Common.Extensions;
using Com.Mentz.Common.Util.Helpers;

namespace SyveTra.Views
{
	public class OBDANORDepartureHeaderViewCell : Com.Mentz.Companion.Efa.Views.Departures.DepartureHeaderViewCell
	{
		protected override void InitHeaderView()
		{
			var mainGrid = new Grid()
			{
				BackgroundColor= Color.FromHex("#ffeeeeee"),
				RowSpacing = 0,
				Margin = MentzThickness.Thickness(0),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
			};

			// The top padding depends on the platform: 10 units on iOS and 8 everywhere else,
			// including Android.
			if (Device.RuntimePlatform == "iOS")
			{
				mainGrid.Padding = new Thickness(0, 10, 0, 0);
			}
			else
			{
				mainGrid.Padding = new Thickness(0, 8, 0, 0);
			}

			// Row 0 takes all remaining height for the name and the icons. Row 1 is fixed at 13
			// units and holds the divider, whose 12-unit top margin plus 1-unit height fill it
			// exactly.
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(13, GridUnitType.Absolute) });
			// Column 0 takes the leftover width and column 1 sizes to its content. The icon stack
			// therefore keeps its natural width, and a long stop name is tail-truncated rather
			// than pushing the icons out.
			mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
			mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

			var titleLabel = new Label
			{
				LineBreakMode = LineBreakMode.TailTruncation,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center,
				Margin = MentzThickness.Thickness(12, 0, 0, 0),
				FontAttributes = FontAttributes.Bold,
				Style = Application.Current.Resources["LabelMediumStyle"] as Style,
			};
			titleLabel.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
			titleLabel.SetAutomationProperties("DepartureHeaderViewCell.Label.PointName");
			// The path resolves against the cell's BindingContext. Because the label is added with
			// no row or column set, it lands in row 0, column 0.
			titleLabel.SetBinding(Label.TextProperty, "Header.PointName");
			mainGrid.Children.Add(titleLabel);

			var iconStackLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center,
				BackgroundColor = Color.Transparent
			};

			var ticketImage = new Image
			{
				Source = ImageHelper.GetImageSource("shopping_cart", true),
				HeightRequest = 30,
				WidthRequest = 30,
				VerticalOptions = LayoutOptions.Center,
				Margin = MentzThickness.Thickness(10, 0, 10, 0)
			}.SetAutomationProperties("DepartureHeaderViewCell.Image.ShoppingCart", I18n.Get("Accessibility_PurchaseTicket"));
			// The cart icon appears only while Header.ShowTickets is true. When it is hidden, the
			// stack holds just the distance text.
			ticketImage.SetBinding(Image.IsVisibleProperty, "Header.ShowTickets");

			var ticketGesture = new TapGestureRecognizer();
			// Binding the command routes the tap to the context's TicketClickCommand, so the view
			// needs no click handler of its own.
			ticketGesture.SetBinding(TapGestureRecognizer.CommandProperty, "Header.TicketClickCommand");
			ticketImage.GestureRecognizers.Add(ticketGesture);

			var distanceLabel = new Label
			{
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center,
				Style = Application.Current.Resources["LabelMediumStyle"] as Style,
				Margin = MentzThickness.Thickness(0, 0, 15, 0),
			}.SetAutomationProperties("DepartureHeaderViewCell.Label.DistanceText");
			distanceLabel.SetBinding(Label.TextProperty, "Header.DistanceText");

			iconStackLayout.Children.Add(ticketImage);
			iconStackLayout.Children.Add(distanceLabel);

			// The stack goes in column 1 and, with no row set, in row 0 beside the title.
			iconStackLayout.SetValue(Grid.ColumnProperty, 1);
			mainGrid.Children.Add(iconStackLayout);

			var bottomLine = new Grid()
			{
				BackgroundColor= Color.FromHex("#ffeeeeee"),
				HeightRequest = 1,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Margin = MentzThickness.Thickness(0, 12, 0, 0),
			};
			// The divider goes in row 1 and spans both columns, so it runs the full width of the
			// cell.
			bottomLine.SetValue(Grid.RowProperty, 1);
			bottomLine.SetValue(Grid.ColumnSpanProperty, 2);
			mainGrid.Children.Add(bottomLine);

			// Assigning the grid to View is what makes this layout the cell's content.
			View = mainGrid;
		}
	}
}
