/*
 * Prepares departure rows for display: HintText condenses a departure's notes into one line, and
 * CreateAccesibilityName fills a localized screen-reader template, pulling in HintText when the
 * hint layout is visible.
 */
using Com.Mentz.Common.Efa.Basic;
using Com.Mentz.Common.I18n;
using Com.Mentz.Common.ViewModels;
using Com.Mentz.Common.Util;
using Com.Mentz.Companion.ViewModels.Departures;

namespace SyveTra.ViewModels
{
	public class OBDANORDepartureViewModel : DepartureViewModel
	{
		public OBDANORDepartureViewModel(DepartureViewType viewType, Departure dep) : base(viewType, dep)
		{
		}
		/// <summary>
		/// Returns an empty string when there is no departure or no notes. A single note that
		/// passes the "verylow" priority check yields its trimmed plain-text header, and any other
		/// non-empty note list yields a generic localized warning.
		/// </summary>
		public override string HintText {
			get {
				if (Departure == null) {
					return "";
				}
				if (Departure.Notes.Count == 1 && Note.HasMinimumPriority (Departure.Notes [0], "verylow")) {
					string hintText = Html.FromHTML (Departure.Notes [0].Header).Trim ();
					// Cuts the text to _maximumHintChars and appends "...", so with a limit of 10
					// a 14-character header becomes 13 characters.
					if (hintText.Length > _maximumHintChars) {
						hintText = hintText.Substring (0, _maximumHintChars) + "...";
					}
					return hintText;
				} else if (Departure.Notes.Count > 0) {
					return I18n.Get ("HintsAvailableWarning", null);
				}
				return "";
			}
		}

		protected override string CreateAccesibilityName ()
		{

			// The label depends on ViewType, and any type other than MoreView and DepartureView
			// gets null.
			if (ViewType == DepartureViewType.MoreView) {
				return MoreViewLabel;
			} else if (ViewType == DepartureViewType.DepartureView) {
				string screenReaderText = I18n.Get ("Accessibility_Template_DepartureView");
				screenReaderText = screenReaderText.Replace ("-deparr-", Departure.IsArrival ? I18n.Get ("DateTime_IsArrival") : I18n.Get ("DateTime_IsDepart"));
				screenReaderText = screenReaderText.Replace ("-line-", Departure.Line.Name + " " + Departure.Line.Number);
				screenReaderText = screenReaderText.Replace ("-direction-", DirectionText);

				// Each optional part is replaced with an empty string when it does not apply, so
				// no placeholder token such as -platform- is left in the spoken text.
				string platformPart = "";
				if (!string.IsNullOrEmpty (PlatformText)) {
					platformPart = I18n.Get ("Accessibility_Template_Platform").Replace ("-platform-", PlatformText);
				}
				screenReaderText = screenReaderText.Replace ("-platform-", platformPart);
				screenReaderText = screenReaderText.Replace ("-reltime-", RelativeDepartureTime);
				string newDatePart = "";
				if (IsDifferentDate) {
					newDatePart = I18n.Get ("Accessibility_Template_DateChange").Replace ("-date-", DepartureDateString);
				}
				screenReaderText = screenReaderText.Replace ("-newdate-", newDatePart);
				// IsCanceled picks exactly one of the departure-time part and the cancellation
				// text.
				string depTimePart = "";
				if (!Departure.IsCanceled) {
					depTimePart = I18n.Get ("Accessibility_Template_DepTime").Replace ("-time-", RealtimeDepartureTime);
				}
				screenReaderText = screenReaderText.Replace ("-deptime-", depTimePart);

				string canceledTextPart = "";
				if (Departure.IsCanceled) {
					canceledTextPart = I18n.Get ("Departure_Cancellation");
				}
				screenReaderText = screenReaderText.Replace ("-canceledtext-", canceledTextPart);
				string hintTextPart = "";
				if (IsHintLayoutVisible) {
					hintTextPart = HintText;
				}
				screenReaderText = screenReaderText.Replace ("-hinttext-", hintTextPart);
				return screenReaderText;
			}
			return null;
		}



	}
}
