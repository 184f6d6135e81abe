/*
 * SimpleRegion with a text label for its origin. Without a label given, it uses the UNKNOWN_ORIGIN
 * constant.
 */
namespace Zendera.Common.Util.Region {
	public class Region : SimpleRegion {

		public const string UNKNOWN_ORIGIN = "Unknown origin";

		public string Origin { get; private set; }

		public Region(int start, int end, string origin) : base(start, end) {

			Origin = origin;

		}

		public Region(int start, int end) : this(start, end, UNKNOWN_ORIGIN) {
		}
	}

};
