// Stand-in of the device's screen: prints the shown page, a line per visible element, and reads the
// user's taps as lines: "tap ID [N]" and "back". An alert takes the next line as the pressed button.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
	public static class Screen
	{
		static readonly object Subscriber = new object();
		static Application _application;

		public static TextReader In { get; set; } = Console.In;
		public static TextWriter Out { get; set; } = Console.Out;

		static Screen()
		{
			MessagingCenter.Subscribe<Page, AlertArguments>(Subscriber, "Xamarin.SendAlert", (page, alert) =>
			{
				Out.WriteLine($"ALERT {alert.Message} [{alert.Accept}] [{alert.Cancel}]");
				alert.SetResult(In.ReadLine()?.Trim() == alert.Accept);
			});
		}

		/// <summary>The top modal page, else the current page.</summary>
		static Page ShownPage
		{
			get
			{
				var page = _application.MainPage.Navigation.ModalStack.LastOrDefault() ?? _application.MainPage;
				return page is NavigationPage navigationPage ? navigationPage.CurrentPage : page;
			}
		}

		public static void Show(Application application)
		{
			_application = application;
			_application.MainPage.IsPlatformEnabled = true;
			Print();
		}

		/// <summary>The shown page's visible elements with their depths, its menu entries last.</summary>
		public static IEnumerable<(Element Element, int Depth)> VisibleElements() => Visible(ShownPage, 0).Concat(ShownPage.ToolbarItems.Select(item => ((Element)item, 1)));

		static IEnumerable<(Element, int)> Visible(Element element, int depth)
		{
			if (element is VisualElement visual && !visual.IsVisible)
			{
				return Enumerable.Empty<(Element, int)>();
			}
			return new[] { (element, depth) }.Concat(((IElementController)element).LogicalChildren.SelectMany(child => Visible(child, depth + 1)));
		}

		static string Describe(Element element)
		{
			var line = element.GetType().Name;
			if (element.AutomationId != null)
			{
				line += " #" + element.AutomationId;
			}
			var text = (element as Label)?.Text ?? (element as Button)?.Text ?? (element as MenuItem)?.Text ?? (element as Page)?.Title;
			if (!string.IsNullOrEmpty(text))
			{
				line += $" \"{text}\"";
			}
			if (element is Label label && !label.TextColor.IsDefault)
			{
				line += " color=" + label.TextColor.ToHex();
			}
			if (element is Image image && image.Source is FileImageSource file)
			{
				line += " image=" + file.File;
			}
			var name = AutomationProperties.GetName(element);
			return string.IsNullOrEmpty(name) ? line : line + $" spoken=\"{name}\"";
		}

		public static void Print()
		{
			ShownPage.IsPlatformEnabled = true;
			Out.WriteLine("== " + ShownPage.GetType().Name);
			foreach (var (element, depth) in VisibleElements())
			{
				Out.WriteLine(new string(' ', 2 * depth) + Describe(element));
			}
		}

		/// <summary>Reads the user's lines until the input ends, printing the shown page after each.</summary>
		public static void Run()
		{
			string line;
			while ((line = In.ReadLine()) != null)
			{
				var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length > 1 && words[0] == "tap")
				{
					Tap(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
				}
				else if (words.Length == 1 && words[0] == "back")
				{
					var navigation = _application.MainPage.Navigation;
					if (navigation.ModalStack.Count > 0) navigation.PopModalAsync(); else navigation.PopAsync();
				}
				else
				{
					Out.WriteLine("commands: tap ID [N], back");
					continue;
				}
				Print();
			}
		}

		/// <summary>Taps the Nth visible element with that automation id that can be tapped.</summary>
		static void Tap(string automationId, int number)
		{
			var target = VisibleElements().Select(e => e.Element).Where(e => e.AutomationId == automationId
				&& (e is Button || e is MenuItem || e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())).ElementAtOrDefault(number - 1);
			switch (target)
			{
				case Button button:
					((IButtonController)button).SendClicked();
					break;
				case MenuItem menuItem:
					((IMenuItemController)menuItem).Activate();
					break;
				case View view:
					foreach (var gesture in view.GestureRecognizers.OfType<TapGestureRecognizer>())
					{
						gesture.SendTapped(view);
					}
					break;
				default:
					Out.WriteLine($"nothing to tap: {automationId} {number}");
					break;
			}
		}
	}
}
