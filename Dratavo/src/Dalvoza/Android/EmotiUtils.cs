/*
 * Builds a SpannableString in which emoticon text in a message is covered by image spans loaded
 * from PNG assets. Emotify runs the database regex and collects each distinct captured text that
 * maps to an icon name. For each one, EmoticonReplaceRecursively finds every occurrence and sets
 * an EmoticonSpan over it. EmoticonSpan scales the bitmap to the given height and centres it
 * vertically on the line.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Style;
using Common;
using Java.Lang;

namespace Dalvoza.Android
{
	class EmotiUtils
	{
		public EmotiUtils()
		{
		}

		static ConcurrentDictionary<string, SpannableString> precomputedTokenStrings = new ConcurrentDictionary<string, SpannableString>();

		public static SpannableString Emotify(Activity context, string message, float fontSize)
		{
			using (new SimpleTimer("Emotify"))
			{
				var matches = EmoticonDatabase.Instance.Matches;
				var emoticonRegex = EmoticonDatabase.Instance.EmoticonRegex;
				var matchCollection = emoticonRegex?.Matches(message);

				// A plain SpannableString is returned when there is no regex or no mapping, or
				// when every match is empty.
				if( matchCollection == null ||
				    matchCollection.Count <= 0 ||
				    matches == null ||
				    matches.Count <= 0 ||
				    matchCollection.Cast<Match>().Where(m => !string.IsNullOrEmpty(m.Value)).FirstOrDefault() == null)
				{
					return new SpannableString(message);
				}

				var emoticonPaths = new Dictionary<string, string>();
				foreach (Match match in matchCollection)
				{
					// Group 0 is the whole match, so only captured groups are looked up. Texts
					// already collected are skipped, so each emoticon is processed once.
					for (var i = 1; i < match.Groups.Count; i++)
					{
						var matchText = match.Groups[i].Value;
						if (emoticonPaths.ContainsKey(matchText))
						{
							continue;
						}

						string emotiIcon;
						EmoticonDatabase.Instance.Matches.TryGetValue(matchText, out emotiIcon);

						if (!string.IsNullOrEmpty(emotiIcon))
						{
							// This path is relative to the app's assets folder and is later opened
							// with context.Assets.Open.
							emoticonPaths.Add(matchText, "EmojiOne/" + emotiIcon + ".png");
						}
					}
				}

				var spannableString = new SpannableString(message);

				var tokenText = message;
				foreach (var emoticon in emoticonPaths.Keys)
				{
					string replacement;
					emoticonPaths.TryGetValue(emoticon, out replacement);
					if (!string.IsNullOrEmpty(replacement))
					{
						if(tokenText == emoticon)
						{
							tokenText += '\0';
						}
						// fontSize is passed as lineHeight, so it becomes the icon's pixel height.
						spannableString = EmoticonReplaceRecursively(spannableString, tokenText, emoticon, replacement, context, fontSize);
					}
				}

				return spannableString;
			}
		}

		class EmoticonSpan : DynamicDrawableSpan
		{
			Drawable mDrawable;
			float lineHeight;

			public EmoticonSpan(Context context, Bitmap bitmap, float lineHeight) : base(DynamicDrawableSpan.AlignBaseline)
			{
				this.lineHeight = lineHeight;
				SetBitmap(context, bitmap);
			}

			public void SetBitmap(Context context, Bitmap bitmap)
			{
				mDrawable = new BitmapDrawable(context.Resources, bitmap);
				// With a 72x64 bitmap and lineHeight 20, the bounds become 22 wide
				// ((int)(20*1.125)) and 20 high.
				var ratio = (float)mDrawable.IntrinsicWidth / (float)mDrawable.IntrinsicHeight;
				mDrawable.SetBounds(0, 0, (int)(lineHeight * ratio), (int)lineHeight);
			}

			public override Drawable Drawable => mDrawable;

			public override void Draw(Canvas canvas, ICharSequence text, int start, int end, float x, int top, int y, int bottom, Paint paint)
			{
				var drawable = mDrawable;
				canvas.Save();
				// Example: bottom 40, bounds bottom 20, ascent -15, descent 5 and icon height 20
				// give 40-20-(10-10) = 20. A negative result is clamped to 0 below.
				var transy = bottom - drawable.Bounds.Bottom - ((paint.GetFontMetricsInt().Descent - paint.GetFontMetricsInt().Ascent) / 2 - (drawable.Bounds.Height() / 2));
				canvas.Translate(x, System.Math.Max(transy, 0));
				drawable.Draw(canvas);
				canvas.Restore();
			}
		}

		static SpannableString EmoticonReplaceRecursively(SpannableString spannableString, string tokenText, string emoticon, string replacement, Context context, float lineHeight)
		{
			const string replacementString = "∞";

			var emoteIndex = tokenText.IndexOf(emoticon);
			if (emoteIndex >= 0)
			{
				using (var resource = context.Assets.Open(replacement))
				{
					using (var sr = new StreamReader(resource))
					{
						var image = BitmapFactory.DecodeStream(sr.BaseStream);
						var imageSpan = new EmoticonSpan(context, image, lineHeight);

						spannableString.SetSpan(imageSpan, emoteIndex, emoticon.Length + emoteIndex, SpanTypes.ExclusiveExclusive);
						tokenText = tokenText.Remove(emoteIndex, emoticon.Length);
						// Masking the match with filler of equal length keeps indices aligned with
						// spannableString and stops IndexOf from finding the same occurrence
						// again. Recursion ends when no occurrence is left, and the asset is
						// decoded again for each occurrence.
						tokenText = tokenText.Insert(emoteIndex, new string(replacementString[0], emoticon.Length));
					}
				}
			}

			return emoteIndex >= 0 ? EmoticonReplaceRecursively(spannableString, tokenText, emoticon, replacement, context, lineHeight) : spannableString;
		}
	}
}
