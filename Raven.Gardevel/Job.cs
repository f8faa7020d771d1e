using System;

namespace Raven.Gardevel
{
	/// <summary>
	/// Some GARDEVEL fields we don't care about so they aren't included in this class.
	/// "id": "2F317E56-63F8-49A4-9A4F-418740CA0E32",
	///	"fieldId": "5F963D16-F076-45E0-9BA7-6C0372F2E534",
	///	"radFileId": "53155B94-967B-4064-B6EC-5BD339A20CD0",
	///	"lastStartEvent": {
	///		"eventType": "GMStart",
	///		"id": "C9E84D44-D83F-4C27-849F-55293CCD7FBE",
	///		"time": "2017-03-01T12:39:29.0043792Z"
	///	},
	///	"lastStopEvent": {
	///		"eventType": "GMStop",
	///		"id": "664DAEA5-3BAD-4F78-BED6-2A203E9171C3",
	///		"time": "2017-03-01T14:15:02.9564192Z"
	///	},
	///	"currentLineMode": "Unknown" || "None" || "Straight" || "Curve" || "Pivot" || "Calibration" || "Keyline" || "IsoSpeed" || "AB" || line mode
	/// </summary>
	public struct Job
	{
		public string 			Name;
		public Guid 			Id;
		public bool 			CloudJob;
		public Guid 			FieldId;
		public Guid 			RadFileId;

		public Event 			LastStartEvent;
		public Event 			LastStopEvent;

		private string 			CurrentLineMode;

		public TimeSpan 		TotalDuration
		{
			// Negative when the stop time is earlier than the start time.
			get { return LastStopEvent.Time.Subtract(LastStartEvent.Time); }
		}

		public GuidanceMode 	LineMode
		{
			get
			{
				GuidanceMode lineMode = GuidanceMode.Unknown;
				// Names match case-insensitively, and a null string fails. On failure TryParse
				// sets lineMode to the enum's zero value, not the Unknown assigned above, and the
				// result is ignored.
				Enum.TryParse<GuidanceMode>(CurrentLineMode, true, out lineMode);
				return lineMode;
			}
		}
	}
}
