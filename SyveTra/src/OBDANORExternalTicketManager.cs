using System.Collections.Generic;
using System.IO;

namespace SyveTra
{
	/// <summary>
	/// Knows the operator's ticket app and which stops it sells tickets for: the matching list
	/// (Resources/MatchingList.csv, "efaId;didok") maps EFA stop ids to DIDOK numbers.
	/// </summary>
	public class OBDANORExternalTicketManager
	{
		private static readonly Dictionary<string, string> MatchingList = ReadMatchingList();

		public string IntentAction => "ch.obdanor.ticket.action.BUY";
		public string PackageName => "ch.obdanor.ticket";
		public string AppStoreLink => "itms-apps://itunes.apple.com/app/id1000000001";
		public string AppNameIOS => "obdanorticket";

		public static OBDANORExternalTicketManager CreateInstance()
		{
			return new OBDANORExternalTicketManager();
		}

		/// <summary>
		/// The DIDOK number of a listed stop, its EFA id where the list has no DIDOK number for it,
		/// and null for an unlisted stop.
		/// </summary>
		public string GetDidokOrEfaId(string stopId)
		{
			if (stopId == null || !MatchingList.TryGetValue(stopId, out var didok))
			{
				return null;
			}
			return didok == "" ? stopId : didok;
		}

		private static Dictionary<string, string> ReadMatchingList()
		{
			var matchingList = new Dictionary<string, string>();
			using (var reader = new StreamReader(typeof(OBDANORExternalTicketManager).Assembly.GetManifestResourceStream("SyveTra.Resources.MatchingList.csv")))
			{
				reader.ReadLine();
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					var fields = line.Split(';');
					matchingList[fields[0].Trim()] = fields[1].Trim();
				}
			}
			return matchingList;
		}
	}
}
