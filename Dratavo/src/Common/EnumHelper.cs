/*
 * Converts enum values to display strings and back. A DescriptionAttribute on the member is used
 * when present; otherwise the member name is split before each capital letter. The reverse lookup
 * and the list both go through ToFriendlyString, so the two directions stay matched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.ComponentModel;

namespace Common
{
	/// <summary>
	/// Helps Enum from being cumbersome with dictionaries.
	/// </summary>
	public static class EnumHelper
	{
		/// <summary>
		/// A value with no named member has a null name and skips the attribute lookup; its numeric
		/// ToString contains no capitals and is returned unchanged.
		/// </summary>
		public static string ToFriendlyString<T>(T value) where T : struct, IConvertible
		{
			var type = value.GetType();
			var name = Enum.GetName(type, value);

			if (name != null)
			{
				var fieldInfo = type.GetField(name);

				if (fieldInfo != null)
				{
					var attr = Attribute.GetCustomAttribute(fieldInfo, typeof(DescriptionAttribute)) as DescriptionAttribute;

					if (attr != null)
					{
						return attr.Description;
					}
				}
			}

			var r = new StringBuilder(value.ToString().Length * 2);

			foreach (char c in value.ToString().ToCharArray())
			{
				// A space goes before every capital except the first character, so MinimumVersion
				// becomes "Minimum Version" and IOS becomes "I O S".
				r.Append(char.IsUpper(c) && r.Length > 0 ? " " + c : c.ToString());
			}

			return r.ToString();
		}

		public static T FromFriendlyStringOrDefault<T>(string name, T defaultValue) where T : struct, IConvertible
		{
			// Linear scan using an exact, case-sensitive comparison; if two members share a
			// friendly string, the first one wins.
			foreach (T item in Enum.GetValues(typeof(T)))
			{
				if (ToFriendlyString(item) == name)
					return item;
			}

			return defaultValue;
		}

		public static List<string> GetFriendlyStrings<T>() where T : struct, IConvertible
		{
			var r = new List<string>();

			foreach (T item in Enum.GetValues(typeof(T)))
			{
				r.Add(ToFriendlyString(item));
			}
			return r;
		}
	}
}
