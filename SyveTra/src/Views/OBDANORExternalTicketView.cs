/*
 * Shows a modal prompt inside a rounded frame: a localised purchase hint above Confirm and Cancel
 * buttons. Confirm looks up IOpenExternalApp through DependencyService and launches it with
 * platform-specific values from the ticket manager. Android gets the intent action and package
 * name; iOS gets the App Store link and app name. Confirm then closes the modal, while Cancel only
 * closes it. Nothing is shown until InitLayout adds the frame to Children.
 */
using System;
using Com.Mentz.Common.Efa.Views;
using Com.Mentz.Common.Efa.Views.Dialog;
using Com.Mentz.Common.Extensions;
using Com.Mentz.Common.I18n;
using Com.Mentz.Common.Views;
using Xamarin.Forms;
using Com.Mentz.Common.Util;
using Mentz.Companion.Efa.Views.Result;
using Mentz.Companion.Efa.Views.Tickets;

namespace SyveTra.Views
{
	public class OBDANORExternalTicketView : ExternalTicketView
	{
		/// <summary>
		/// Created once in the constructor, this manager supplies every launch parameter the
		/// Confirm handler uses.
		/// </summary>
		private OBDANORExternalTicketManager _ticketManager;
		public OBDANORExternalTicketView()
		{
			_ticketManager = OBDANORExternalTicketManager.CreateInstance();
		}

		public override void InitLayout()
		{
			var stackLayout = new StackLayout();
			// The frame holds the hint label and the button row, both built by GetDialog.
			stackLayout.Children.Add(GetDialog());
			Frame externalTicketViewLayout = new Frame()
			{
				Margin = MentzThickness.Thickness(4, 4, 4, 4),
				BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"],
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				CornerRadius = 5,
				Content = stackLayout
			};
			Children.Add(externalTicketViewLayout);
		}

		private View GetDialog()
		{
			var dialogLayout = new Grid
			{
				Padding = new Thickness(5),
			};
			// Two auto-height rows: the hint goes in row 0 and the buttons in row 1.
			dialogLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			dialogLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			var label = new Label()
				{
					Style = Application.Current.Resources["LabelMediumStyle"] as Style,
					TextColor = (Color)Application.Current.Resources["PrimaryTextColor"],
					HorizontalOptions = LayoutOptions.Center,
					Text = I18n.Get("Ticket_Purchase_Hint"),
				};
			label.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
			label.SetAutomationProperties("ExternalTicketView.Label.Hint");

			dialogLayout.Children.Add(label, 0, 0);

			dialogLayout.Children.Add(GetActionView(), 0, 1);
			return dialogLayout;
		}

		private View GetActionView()
		{
			var grid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions= LayoutOptions.Start,
				RowSpacing = 0,
				ColumnSpacing = 0,
			};
			// Two equal star columns split the width evenly, with Confirm on the left and Cancel
			// on the right.
			grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
			grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });

			var doneButton = new MentzButton(I18n.Get("Confirm")).SetAutomationProperties("ExternalTicketView.Button.Confirm", I18n.Get("Confirm"));
			doneButton.Clicked += DoneButton_Clicked;

			var cancelButton = new MentzButton(I18n.Get("Cancel")).SetAutomationProperties("ExternalTicketView.Button.Cancel", I18n.Get("Cancel"));
			cancelButton.Clicked += CancelButton_Clicked;

			grid.Children.Add(doneButton, 0, 0);
			grid.Children.Add(cancelButton, 1, 0);

			return grid;
		}

		private void DoneButton_Clicked(object sender, EventArgs e)
		{
			var openExternal = DependencyService.Get<IOpenExternalApp>();
			// If no implementation is registered, or the platform is neither Android nor iOS,
			// nothing is launched, but the modal still closes.
			if (openExternal != null)
			{
				if (Device.RuntimePlatform == "Android")
				{
					openExternal.Launch(_ticketManager.IntentAction, _ticketManager.PackageName);
				}
				else if (Device.RuntimePlatform == "iOS")
				{
					openExternal.Launch(_ticketManager.AppStoreLink, _ticketManager.AppNameIOS);
				}
			}
			// The pop is not awaited, so the handler returns before the modal has finished
			// closing.
			Navigation.PopModalAsync();
		}

		private void CancelButton_Clicked(object sender, EventArgs e)
		{
			// Closes the prompt without launching anything.
			Navigation.PopModalAsync();
		}
	}
}
