/*
 * Rating colors; Red doubles as the fallback for unverified ratings.
 */
namespace Zendera.Common.Util.Assessment {
	public enum ETrafficLightColor {
		Red,
		Orange,
		Yellow,
		Green,
		Baseline,
		Unknown
	}
}
