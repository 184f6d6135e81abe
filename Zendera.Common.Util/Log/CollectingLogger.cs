using System;
using System.Collections.Generic;
using System.Linq;

namespace Zendera.Common.Util.Log {
	/** An {@link ILogger} that stores all log messages. */
	public class CollectingLogger : LoggerBase {

		/** Stores a list of all log messages in order of addition */
		private List<Tuple<ELogLevel, string>> logMessages = new List<Tuple<ELogLevel, string>>();

		/**
		 * Indicates, whether any messages have been logged. If an optional log-level is given, then
		 * only messages of that level are considered.
		 */
		public bool HasMessages(ELogLevel? level = null) {
			// Without a level, any message of any level counts.
			if(level == null) {
				return logMessages.Any();
			}

			return logMessages.Any(tuple => tuple.Item1 == level);
		}

		/** Returns all log messages by level, in order of addition. */
		public IList<string> GetLogMessages(ELogLevel level) {
			return logMessages.Where(tuple => tuple.Item1 == level).Select(tuple => tuple.Item2).ToList();
		}

		/** 
		 * Returns a list of all log entries as {@link Tuple}.
		 */
		public IList<Tuple<ELogLevel, string>> GetLogEntries() {
			// Returns a copy, so callers cannot change the stored entries.
			return logMessages.ToList();
		}

		/** Reset log message list */
		public void ClearMessages() {
			logMessages.Clear();
		}

		/// <summary>
		/// Format arguments are not applied; the raw message text is stored.
		/// </summary>
		protected override void Log(ELogLevel level, string message, params object[] args) {
			logMessages.Add(new Tuple<ELogLevel, string>(level, message));
		}
	}
}
