// Stand-in of the base framework: the EFA data model (filled from the EFA server's answer) and its
// realtime colours.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Com.Mentz.Common.Efa.Basic
{
	public class Odv
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public double Latitude { get; set; }
		public double Longitude { get; set; }
	}

	public class Line
	{
		public string Name { get; set; }
		public string Number { get; set; }
		/// <summary>EFA means of transport: 10 on-demand, 99 and 100 footpath.</summary>
		public int MotType { get; set; }
		public bool IsFootpath => MotType == 99 || MotType == 100;
	}

	public class Note
	{
		static readonly string[] Priorities = { "verylow", "low", "normal", "high", "veryhigh" };

		public string Header { get; set; }
		public string Priority { get; set; }

		/// <summary>The rank of a priority; an unknown one ranks below all.</summary>
		public static int Rank(string priority) => Array.IndexOf(Priorities, priority);

		public static bool HasMinimumPriority(Note note, string minimum) => Rank(note.Priority) >= Rank(minimum);
	}

	public class Departure
	{
		public Line Line { get; set; }
		public string Direction { get; set; }
		public string Platform { get; set; }
		public DateTime PlannedTime { get; set; }
		public DateTime? RealtimeTime { get; set; }
		public bool IsArrival { get; set; }
		public bool IsCanceled { get; set; }
		public List<Note> Notes { get; set; } = new List<Note>();
	}

	public class TripEvent
	{
		public Odv Point { get; set; }
		public DateTime PlannedTime { get; set; }
		public DateTime? RealtimeTime { get; set; }
	}

	public class PartialTrip
	{
		public Line Line { get; set; }
		public TripEvent Departure { get; set; }
		public TripEvent Arrival { get; set; }
	}

	public class Trip
	{
		public List<PartialTrip> PartialTrips { get; set; } = new List<PartialTrip>();

		IEnumerable<PartialTrip> PublicTransportTrips => PartialTrips.Where(p => !p.Line.IsFootpath);

		public Odv FirstPublicTransportStop => PublicTransportTrips.FirstOrDefault()?.Departure.Point;
		public Odv LastPublicTransportDestinationStop => PublicTransportTrips.LastOrDefault()?.Arrival.Point;
		public Odv LastDestinationStop => PartialTrips.LastOrDefault()?.Arrival.Point;
	}
}

namespace Com.Mentz.Common.Efa.Realtime
{
	public class RealtimeCustomizer
	{
		/// <summary>Green on time or early, orange up to four minutes late, red later.</summary>
		public Color GetRealtimeColor(int delayMinutes) => delayMinutes <= 0 ? Color.Green : delayMinutes < 5 ? Color.Orange : Color.Red;
	}
}
