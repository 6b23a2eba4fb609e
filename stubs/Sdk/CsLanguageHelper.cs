// Stand-in for the maker's language helper: the system's language.
using System.Globalization;
using System.Text;

namespace DPCrossPromotion
{
	public static class CsLanguageHelper
	{
		/// <summary>
		/// The English name of the user's language in the form of Unity's SystemLanguage names ("English",
		/// "ChineseSimplified"...), or "Unknown" when the system tells none.
		/// </summary>
		public static string GetLanguage()
		{
			CultureInfo culture = CultureInfo.CurrentUICulture;
			while (!culture.IsNeutralCulture && culture.Parent.Name.Length > 0)
			{
				culture = culture.Parent;
			}
			if (culture.Name.Length == 0)
			{
				return "Unknown";
			}
			StringBuilder name = new StringBuilder();
			foreach (char c in culture.EnglishName)
			{
				if (char.IsLetter(c))
				{
					name.Append(c);
				}
			}
			return name.ToString();
		}
	}
}
