/*
 * Builds a sample red rating tag from fixed arguments and wraps it in the comment syntax of the
 * given language. C and C# get a line comment holding an XML-like element, markup languages get
 * <!-- -->, CSS gets a block comment, SQL a -- prefix, and Other the bare tag. Any other language
 * throws ArgumentException.
 */
using System;

using Zendera.Common.Util.Assessment;

namespace Zendera.Common.Util.Review {

	public static class Templates {

		public static string GetRatingTemplateForLanguage(EProgrammingLanguage language) {

			string prefix = string.Empty;
			string suffix = string.Empty;
			string ratingTag = Rating.ConstructRatingTag(ETrafficLightColor.Red, "123");

			switch (language) {
			case EProgrammingLanguage.C:
			case EProgrammingLanguage.CSharp:
				prefix = "// <review>";
				suffix = "</review>";
				break;
			case EProgrammingLanguage.HTML:
			case EProgrammingLanguage.HTMLX:
			case EProgrammingLanguage.XAML:
			case EProgrammingLanguage.XML:
				prefix = "<!-- ";
				suffix = " -->";
				break;
			case EProgrammingLanguage.CSS:
				prefix = "/* ";
				suffix = " */";
				break;
			case EProgrammingLanguage.SQL:
				prefix = "-- ";
				break;
			case EProgrammingLanguage.Other:
				break;
			default:
				throw new ArgumentException("Could not identify programming language.", "language");
			}

			return prefix + ratingTag + suffix;

		}
	}

};
