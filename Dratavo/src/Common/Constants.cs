using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Common
{
	public static class Constants
	{
		/// <summary>Hosts avatars may be loaded from; AvatarDatabase replaces it with the downloaded list.</summary>
		public static HashSet<string> AvatarWhitelist = new HashSet<string> ();

		/// <summary>Voice server ports, tried in this order.</summary>
		public static int[] SecondaryVoicePorts = { 6112, 6113 };

		/// <summary>Two-letter country code to the country's English name.</summary>
		public static Dictionary<string, string> CountryCodeDictionary => countryCodes.Value;
		static readonly Lazy<Dictionary<string, string>> countryCodes = new Lazy<Dictionary<string, string>> (() => CultureInfo.GetCultures (CultureTypes.SpecificCultures)
			.Select (c => { try { return new RegionInfo (c.Name); } catch { return null; } })
			.Where (r => r != null && r.TwoLetterISORegionName.Length == 2)
			.GroupBy (r => r.TwoLetterISORegionName).OrderBy (g => g.First ().EnglishName)
			.ToDictionary (g => g.Key, g => g.First ().EnglishName));
	}
}
