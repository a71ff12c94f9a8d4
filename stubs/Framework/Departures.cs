// Stand-in of the base framework: the departure board, its view models, views and page.
using System;
using System.Linq;
using Com.Mentz.Common.Efa.Basic;
using Com.Mentz.Common.Extensions;
using Com.Mentz.Common.Util;
using Com.Mentz.Common.Util.Helpers;
using Com.Mentz.Common.ViewModels.Binding;
using Com.Mentz.Companion.Util;
using Com.Mentz.Companion.ViewModels.Departures;
using Xamarin.Forms;

namespace Com.Mentz.Companion.ViewModels.Departures
{
	public enum DepartureViewType { DepartureView, MoreView }

	public class DepartureHeaderViewModel : BindableBase
	{
		public DepartureHeaderViewModel(Odv departurePoint, Odv referencePoint)
		{
			DeparturePoint = departurePoint;
			ReferencePoint = referencePoint;
		}

		public Odv DeparturePoint { get; }
		public Odv ReferencePoint { get; }
		public string PointName => DeparturePoint?.Name;

		/// <summary>The great-circle distance between the departure and the reference point.</summary>
		public string DistanceText
		{
			get
			{
				if (DeparturePoint == null || ReferencePoint == null)
				{
					return "";
				}
				double Radians(double degrees) => degrees * Math.PI / 180;
				var halfLatitude = Math.Sin(Radians(ReferencePoint.Latitude - DeparturePoint.Latitude) / 2);
				var halfLongitude = Math.Sin(Radians(ReferencePoint.Longitude - DeparturePoint.Longitude) / 2);
				var a = halfLatitude * halfLatitude + Math.Cos(Radians(DeparturePoint.Latitude)) * Math.Cos(Radians(ReferencePoint.Latitude)) * halfLongitude * halfLongitude;
				var metres = 2 * 6371000 * Math.Asin(Math.Sqrt(a));
				return metres < 1000 ? $"{metres:0} m" : $"{metres / 1000:0.0} km";
			}
		}
	}

	public abstract class DepartureViewModel : BindableBase
	{
		protected int _maximumHintChars = 60;

		protected DepartureViewModel(DepartureViewType viewType, Departure dep)
		{
			ViewType = viewType;
			Departure = dep;
		}

		public DepartureViewType ViewType { get; }
		public Departure Departure { get; }
		public abstract string HintText { get; }
		public string AccessibilityName => CreateAccesibilityName();
		public string MoreViewLabel => "More departures";
		public string DirectionText => Departure.Direction;
		public string PlatformText => Departure.Platform;
		public bool IsHintLayoutVisible => !string.IsNullOrEmpty(HintText);

		DateTime Time => Departure.RealtimeTime ?? Departure.PlannedTime;
		public string RealtimeDepartureTime => Time.ToString("HH:mm");
		public bool IsDifferentDate => Time.Date != DateTimeHelper.Now.Date;
		public string DepartureDateString => Time.ToString("dd.MM.yyyy");

		public string RelativeDepartureTime
		{
			get
			{
				var minutes = DateTimeHelper.GetMinutes(Time - DateTimeHelper.Now);
				return minutes <= 0 ? "now" : $"in {minutes} min";
			}
		}

		public ImageSource NotifyPriorityImageSource => ImageHelper.GetImageSource("notify_" + Departure.Notes.OrderBy(n => Note.Rank(n.Priority)).LastOrDefault()?.Priority, true);

		/// <summary>The departure's realtime state, or null where the config hides its hint.</summary>
		string RealtimeState
		{
			get
			{
				var config = AppConfig.Instance.Departures_RealtimeDisplayConfig;
				if (Departure.IsCanceled)
				{
					return config.ShowCancellationHint ? "canceled" : null;
				}
				if (Departure.RealtimeTime == null)
				{
					return config.ShowPlannedTimeHint ? "planned" : null;
				}
				if (Departure.RealtimeTime == Departure.PlannedTime)
				{
					return config.ShowOnTimeHint ? "ontime" : null;
				}
				return config.ShowRealtimeMonitoredHint ? "monitored" : null;
			}
		}

		public bool IsRealtimeHintLayoutVisible => RealtimeState != null;

		public ImageSource RealtimeHintImageSource => ImageHelper.GetImageSource("realtime_" + RealtimeState, true);

		public string RealtimeHintText
		{
			get
			{
				switch (RealtimeState)
				{
					case "canceled": return "Canceled";
					case "planned": return "Planned time, no realtime data";
					case "ontime": return "On time";
					case "monitored": return $"Realtime: {DateTimeHelper.GetMinutes(Time - Departure.PlannedTime):+0;-0} min";
					default: return null;
				}
			}
		}

		protected abstract string CreateAccesibilityName();
	}
}

namespace Com.Mentz.Companion.Efa.Views.Departures
{
	/// <summary>A departure's row: line, direction, platform and times, then the realtime hint and the notes.</summary>
	public abstract class DepartureView : ContentView
	{
		protected DepartureView()
		{
			var times = new StackLayout { Orientation = StackOrientation.Horizontal };
			foreach (var path in new[] { "Departure.Line.Number", "DirectionText", "PlatformText", "RealtimeDepartureTime", "RelativeDepartureTime" })
			{
				var label = new Label().SetAutomationProperties("DepartureResultPage.View.DepartureView.Label." + path);
				label.SetBinding(Label.TextProperty, path);
				times.Children.Add(label);
			}
			var row = new StackLayout { Spacing = 0, Children = { times } };
			var realtimeHint = GetRealtimeHint();
			if (realtimeHint != null)
			{
				row.Children.Add(realtimeHint);
			}
			row.Children.Add(GetAddInfo());
			Content = row;
			this.SetAutomationProperties("DepartureResultPage.View.DepartureView");
			this.SetBinding(AutomationProperties.NameProperty, "AccessibilityName");
		}

		protected abstract View GetRealtimeHint();
		protected abstract View GetAddInfo();
	}

	public abstract class DepartureHeaderViewCell : ViewCell
	{
		protected DepartureHeaderViewCell()
		{
			InitHeaderView();
		}

		protected abstract void InitHeaderView();
	}

	/// <summary>The departures of the EFA answer's departure point under its header.</summary>
	public class DepartureMonitorPage : ContentPage
	{
		public DepartureMonitorPage(EfaAnswer answer)
		{
			Title = "Departures";
			var app = (CompanionApplication)Application.Current;
			Header = app.CreateDepartureHeaderViewModel(answer.DeparturePoint, answer.ReferencePoint);
			BindingContext = this;
			var rows = new StackLayout { Children = { app.CreateDepartureHeaderViewCell().View } };
			foreach (var departure in answer.Departures)
			{
				var row = app.CreateDepartureView();
				row.BindingContext = app.CreateDepartureViewModel(DepartureViewType.DepartureView, departure);
				rows.Children.Add(row);
			}
			Content = new ScrollView { Content = rows };
		}

		public DepartureHeaderViewModel Header { get; }
	}
}
