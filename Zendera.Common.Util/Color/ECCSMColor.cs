/*
 * Fixed palette of opaque RGB colors exposed as static properties.
 * ETrafficLightColorExtension.GetColor takes its red, yellow, green, light blue and dark grey from
 * here.
 */
namespace Zendera.Common.Util.Color {
	public static class ECCSMColor {

		/// <summary>
		/// Each getter builds a new value with FromArgb, which sets alpha to 255. Because Color is
		/// a struct, callers get copies and cannot change the palette.
		/// </summary>
		public static System.Drawing.Color LightBlue {
			get { return System.Drawing.Color.FromArgb(205, 222, 239); }
		}

		public static System.Drawing.Color Blue {
			get { return System.Drawing.Color.FromArgb(99, 156, 206); }
		}

		public static System.Drawing.Color Purple {
			get { return System.Drawing.Color.FromArgb(50, 50, 102); }
		}

		public static System.Drawing.Color DarkBlue {
			get { return System.Drawing.Color.FromArgb(0, 117, 204); }
		}

		public static System.Drawing.Color Green {
			get { return System.Drawing.Color.FromArgb(102, 204, 102); }
		}

		public static System.Drawing.Color Yellow {
			get { return System.Drawing.Color.FromArgb(255, 255, 51); }
		}

		public static System.Drawing.Color Red {
			get { return System.Drawing.Color.FromArgb(255, 102, 51); }
		}

		public static System.Drawing.Color DarkRed {
			get { return System.Drawing.Color.FromArgb(204, 51, 51); }
		}

		public static System.Drawing.Color LightGrey {
			get { return System.Drawing.Color.FromArgb(204, 204, 204); }
		}

		public static System.Drawing.Color DarkGrey {
			get { return System.Drawing.Color.FromArgb(102, 102, 102); }
		}
	}

};
