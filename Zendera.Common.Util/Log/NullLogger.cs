using System;
namespace Zendera.Common.Util.Log {
	/** An {@link ILogger} that ignores all messages. */
	public class NullLogger : LoggerBase {
		/// <summary>
		/// All messages and arguments are discarded.
		/// </summary>
		protected override void Log(ELogLevel level, string message, params Object[] args) {
			// ignore
		}
	}
}
