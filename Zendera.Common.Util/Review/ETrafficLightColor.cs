/*
 * Defines a traffic-light rating scale and helpers that rank ratings, map them to display colors,
 * and convert between enum values and uppercase names. Ranking relies on declaration order, so
 * members declared later outrank earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zendera.Common.Util.Color;

namespace Zendera.Common.Util.Review
{
    public enum ETrafficLightColor
    {
        Red,
        Orange,
        Yellow,
        Green,
        Baseline,
        Unknown
    }

    public static class ETrafficLightColorExtension
    {
        /// <summary>
        /// Returns the value declared later; for example, Red against Green gives Green, and
        /// Unknown outranks all. Equal inputs return color1.
        /// </summary>
        public static ETrafficLightColor GetDominantRating(this ETrafficLightColor color1, ETrafficLightColor color2)
        {
            if (color1 < color2)
            {
                return color2;
            }
            return color1;
        }

        public static string GetName(this ETrafficLightColor color)
        {
            return Enum.GetName(typeof(ETrafficLightColor), color).ToUpper();
        }

        public static System.Drawing.Color GetColor(this ETrafficLightColor color)
        {
            switch (color)
            {
                case ETrafficLightColor.Red: return ECCSMColor.Red;
                case ETrafficLightColor.Orange: return System.Drawing.Color.Orange;
                case ETrafficLightColor.Yellow: return ECCSMColor.Yellow;
                case ETrafficLightColor.Green: return ECCSMColor.Green;
                case ETrafficLightColor.Baseline: return ECCSMColor.LightBlue;
                // Unknown, and any cast integer outside the declared members, maps to dark grey.
                case ETrafficLightColor.Unknown:
                default: return ECCSMColor.DarkGrey;
            }
        }

        public static ETrafficLightColor[] GetValues()
        {
            return (ETrafficLightColor[])Enum.GetValues(typeof(ETrafficLightColor));
        }

        public static ETrafficLightColor? ValueOf(string name)
        {
            ETrafficLightColor color;
            // Parsing ignores case, so the uppercase names from GetName and GetNames parse back.
            // Input that does not parse gives null instead of an exception.
            if (Enum.TryParse(name, true, out color))
            {
                return color;
            }
            return null;
        }

        public static IEnumerable<string> GetNames()
        {
            return Enum
                .GetNames(typeof(ETrafficLightColor))
                .Select(name => name.ToUpper());
        }
    }
}
