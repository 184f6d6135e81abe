namespace Zendera.Common.Util.Review {
	/// <summary>
	/// The programming languages for which rating tags need to be added so far.
	/// </summary>
	public enum EProgrammingLanguage {
		/// <summary>
		/// Not used by the rating or hash code.
		/// </summary>
		C,
		CSharp,
		CSS,
		HTML,
		HTMLX,
		SQL,
		XAML,
		XML,
		Other,
	}
}
