/*
 * AtAll always returns null, typed as Nothing.
 */
namespace Zendera.Common.Util.Runtime {
	public sealed class Nothing {

		public static Nothing AtAll {
			get { return null; }
		}
	}

};
