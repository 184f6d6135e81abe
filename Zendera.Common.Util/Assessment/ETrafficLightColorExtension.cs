/*
 * Helpers for the ETrafficLightColor enum: its names as declared or in upper case, a drawing color
 * per value, the full value list, and case-insensitive parsing. Assessment relies on GetValues for
 * its array size and iteration order, and on GetName for its text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zendera.Common.Util.Color;

namespace Zendera.Common.Util.Assessment {

	public static class ETrafficLightColorExtension {

		public static string GetRegularName(this ETrafficLightColor color) {

			return Enum.GetName(typeof(ETrafficLightColor), color);

		}

		public static string GetName(this ETrafficLightColor color) {

			return Enum.GetName(typeof(ETrafficLightColor), color).ToUpper();

		}

		/// <summary>
		/// Any value without a case here throws NotSupportedException, so each new enum value needs
		/// its own case.
		/// </summary>
		public static System.Drawing.Color GetColor(this ETrafficLightColor color) {

			switch (color) {
			case ETrafficLightColor.Red:
				return ECCSMColor.Red;
			case ETrafficLightColor.Orange:
				return System.Drawing.Color.Orange;
			case ETrafficLightColor.Yellow:
				return ECCSMColor.Yellow;
			case ETrafficLightColor.Green:
				return ECCSMColor.Green;
			case ETrafficLightColor.Baseline:
				return ECCSMColor.LightBlue;
			case ETrafficLightColor.Unknown:
				return ECCSMColor.DarkGrey;
			default:
				throw new NotSupportedException("Color not supported. Please implement.");
			}

		}

		public static ETrafficLightColor[] GetValues() {

			return (ETrafficLightColor[])Enum.GetValues(typeof(ETrafficLightColor));

		}

		/// <summary>
		/// Returns null instead of throwing when parsing fails. Enum.TryParse also accepts numeric
		/// strings.
		/// </summary>
		public static ETrafficLightColor? ValueOf(this string name) {

			ETrafficLightColor color;
			if (Enum.TryParse<ETrafficLightColor>(name, true, out color)) {
				return color;
			}
			return null;

		}

		public static IEnumerable<string> GetNames() {

			return Enum.GetNames(typeof(ETrafficLightColor)).Select(name => name.ToUpper());

		}
	}

};
