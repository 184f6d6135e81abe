namespace Zendera.Common.Util.Log {
	/** Type used for log levels. */
	public enum ELogLevel {
		/// <summary>
		/// Enum.GetName of a member is printed as the prefix by ConsoleLogger.
		/// </summary>
		Info,
		Warning,
		Error
	}
}
