/*
 * Formats an event name and its parameters into a single text block and hands it to
 * CanvasAnalytics for on-screen debugging; it does nothing when no instance exists.
 */
using System.Collections.Generic;

namespace Fentaza.Dreamscapes {
	public class AnalyticsDebug {
		public const string prefix = "<color=\"#FFAA00\"><b>EVENT NAME</b></color> : ";

		public void Log(string eventName, Dictionary<string, object> content) {
			if (CanvasAnalytics.Instance == null) return;
			CanvasAnalytics.Instance.DebugAnalytics(FormatMessage(eventName, content));
		}

		/// <summary>
		/// For example, "level_end" with {levelID: 3} gives prefix +
		/// "level_end\nParameters:\nlevelID : 3". A null content throws in the foreach.
		/// </summary>
		private string FormatMessage(string eventName, Dictionary<string, object> content) {
			string msg = prefix + eventName;

			msg += "\nParameters:";
			foreach (KeyValuePair<string, object> item in content) {
				msg += "\n" + item.Key + " : " + item.Value;
			}

			return msg;
		}

	}
		
}
