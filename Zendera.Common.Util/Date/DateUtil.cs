using System;
namespace Zendera.Common.Util.Date {
	/// <summary>
	/// Some string utils to convert time representations to other time representations.
	/// </summary>
	public static class DateUtil {

		/// <summary>
		/// Convert timestamp to DateTime
		/// </summary>
		public static DateTime TimestampToDateTime(long timestamp) {
			// The timestamp counts milliseconds from the Unix epoch, and the result is UTC; for
			// example, 1000 gives 1970-01-01 00:00:01 UTC.
			return TimestampEpoch.AddMilliseconds(timestamp);
		}

		/// <summary>
		/// Convert DateTime to timestamp
		/// </summary>
		public static long DateTimeToTimestamp(DateTime time) {
			// Local or unspecified times are converted to UTC first, and fractional milliseconds
			// are truncated.
			return (long)((time.ToUniversalTime() - TimestampEpoch).TotalMilliseconds);
		}

		/// <summary>
		/// Basis for time stamp conversion.
		/// </summary>
		public static readonly DateTime TimestampEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	}
}
