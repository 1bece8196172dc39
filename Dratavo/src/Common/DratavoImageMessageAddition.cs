/*
 * Finds image links in a chat message with a regular expression read from the current
 * configuration. Each match becomes a message addition keyed by its character position, so the
 * additions stay in text order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using Dratavo.Logging;

namespace Common
{
	public class DratavoImageMessageAddition : InstantMessageAddition
	{
		public DratavoImageMessageAddition(string url)
		{
			this.Url = url;
		}
		
		/// <summary>
		/// Built again from the configuration on every access, so a changed pattern takes effect on
		/// the next call. Matching ignores case, and only the whole-match group is used.
		/// </summary>
		private static Regex DratavoImageRegex
		{
			get
			{
				string pattern = ConfigurationManager.CurrentConfiguration.MessageDratavoImageRegEx;
				if (string.IsNullOrEmpty(pattern))
				{
					return new Regex("");
				}
				return new Regex(ConfigurationManager.CurrentConfiguration.MessageDratavoImageRegEx, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture);
			}
		}

		public static SortedList<int, InstantMessageAddition> CreateAdditions(string message, out bool? onlyShowThumbnail)
		{
			onlyShowThumbnail = null;
			SortedList<int, InstantMessageAddition> sortedList = new SortedList<int, InstantMessageAddition>();
			try
			{
				if (DratavoImageRegex.IsMatch(message))
				{
					MatchCollection collection = DratavoImageRegex.Matches(message);
					foreach (Match match in collection)
					{
						DratavoImageMessageAddition dratavoImageMessageAddition = new DratavoImageMessageAddition(match.Groups[0].Value);
						sortedList.Add(match.Index, dratavoImageMessageAddition);
					}
					// For example, a message that is exactly one image link gives one match
					// covering the whole text, so only the thumbnail is shown. Any extra text
					// leaves the flag null.
					if (sortedList.Count == 1 && collection[0].Groups[0].Value == message)
					{
						onlyShowThumbnail = true;
					}
				}
			}
			catch (Exception exception)
			{
				// Additions collected before the failure are still returned.
				MobileLogger.Error("DratavoImageMessageAddition->CreateAdditions() failed with an exception.", exception, true);
			}
			return sortedList;
		}
	}
}
