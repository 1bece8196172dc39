/*
 * Finds media links in a chat message's text using regular expressions from the current
 * configuration, and turns each match into an addition keyed by where it starts in the message.
 * YouTube links are turned into additions at once and returned. Imgur links are looked up one by
 * one through ImgurSharp on a background task, and the result is handed to a callback. Both report
 * "only show thumbnail" as true just when the whole trimmed message is a single link, and as null
 * otherwise.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Common
{
	/// <summary>YouTube links in a message (the configuration's MessageYoutubeRegex), keyed by position; Data is the video id.</summary>
	public class YoutubeMessageAddition : InstantMessageAddition
	{
		public YoutubeMessageAddition (string url, string videoID) : base (videoID, AdditionType.Youtube)
		{
			Url = url;
		}

		/// <summary>
		/// The keys are match positions. Regex.Matches does not overlap its matches, so no two
		/// share a start index for SortedList.Add.
		/// </summary>
		public static SortedList<int, InstantMessageAddition> CreateAdditions (string message, out bool? onlyShowThumbnail)
		{
			onlyShowThumbnail = null;
			var sorted = new SortedList<int, InstantMessageAddition> ();
			var pattern = ConfigurationManager.CurrentConfiguration.MessageYoutubeRegex;
			if (string.IsNullOrEmpty (pattern) || string.IsNullOrEmpty (message))
				return sorted;
			try {
				var matches = Regex.Matches (message, pattern, RegexOptions.IgnoreCase);
				foreach (Match match in matches)
					sorted.Add (match.Index, new YoutubeMessageAddition (match.Value, match.Groups[1].Value));
				// This is never false. For example, " link " with one match equal to "link" gives
				// true, and the same link inside more text gives null.
				if (matches.Count == 1 && matches[0].Value == message.Trim ())
					onlyShowThumbnail = true;
			} catch (Exception ex) {
				// An invalid pattern, for example, ends up here. The error is logged as reported,
				// and whatever was added before the exception is still returned.
				MobileLogger.Error ("YoutubeMessageAddition->CreateAdditions() failed with an exception.", ex, true);
			}
			return sorted;
		}
	}

	/// <summary>Imgur links in a message (the configuration's MessageImgurRegEx); each is looked up with the Imgur API in the background.</summary>
	public class ImgurMessageAddition : InstantMessageAddition
	{
		public ImgurMessageAddition (string url, string imageUrl) : base (imageUrl, AdditionType.Imgur)
		{
			Url = url;
		}

		public static void CreateAdditions (string message, Action<SortedList<int, InstantMessageAddition>, bool?> completed)
		{
			var pattern = ConfigurationManager.CurrentConfiguration.MessageImgurRegEx;
			// On these early returns, and when nothing matches, completed is never called.
			if (string.IsNullOrEmpty (pattern) || string.IsNullOrEmpty (message) || !ImgurSharp.HasInitialized)
				return;
			MatchCollection matches;
			try {
				matches = Regex.Matches (message, pattern, RegexOptions.IgnoreCase);
			} catch (Exception ex) {
				MobileLogger.Error ("ImgurMessageAddition->CreateAdditions() failed with an exception.", ex, true);
				return;
			}
			if (matches.Count == 0)
				return;
			// Each lookup runs on a pool thread, and completed is invoked on that same thread.
			Task.Run (() => {
				var sorted = new SortedList<int, InstantMessageAddition> ();
				foreach (Match match in matches) {
					var info = ImgurSharp.GetImageInfo (match.Value);
					// A match whose lookup gives no info or no Link is left out, so the list can
					// be shorter than the number of matches.
					if (info != null && !string.IsNullOrEmpty (info.Link))
						sorted.Add (match.Index, new ImgurMessageAddition (match.Value, info.Link));
				}
				completed (sorted, sorted.Count == 1 && matches[0].Value == message.Trim () ? true : (bool?)null);
			});
		}
	}
}
