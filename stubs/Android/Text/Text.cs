// Stands in for Android.Text, Android.Util and Android.Net.Uri: styled text as plain text with its spans, the log, display metrics, URIs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Android.Text
{
	public interface ISpanned : Java.Lang.ICharSequence { }
	public interface ISpannable : ISpanned { }
	public interface IEditable : ISpannable { }

	[Flags] public enum SpanTypes { ExclusiveExclusive = 33, InclusiveExclusive = 17, InclusiveInclusive = 18 }
	[Flags] public enum InputTypes { ClassText = 1, TextVariationPassword = 128 }

	public class SpannableString : Java.Lang.Object, ISpannable
	{
		readonly string text;
		public SpannableString (string text) { this.text = text ?? ""; }
		public SpannableString (Java.Lang.ICharSequence text) : this (text?.ToString ()) { }
		public List<(Java.Lang.Object what, int start, int end, SpanTypes flags)> Spans { get; } = new List<(Java.Lang.Object, int, int, SpanTypes)> ();
		public int Length () => text.Length;
		public void SetSpan (Java.Lang.Object what, int start, int end, SpanTypes flags)
		{
			if (start < 0 || end > text.Length || start > end)
				throw new IndexOutOfRangeException ("setSpan (" + start + " ... " + end + ") ends beyond length " + text.Length);
			// A second SetSpan of the same object adds another entry to Spans here, while Android
			// moves the span that is already attached; an out-of-range span throws .NET's
			// IndexOutOfRangeException rather than Java's IndexOutOfBoundsException.
			Spans.Add ((what, start, end, flags));
		}
		public override string ToString () => text;
	}

	public static class Html
	{
		// The text of the markup, with its links kept as URL spans; <br> and <p> become line breaks.
		public static ISpanned FromHtml (string source)
		{
			var s = Regex.Replace (source ?? "", @"<br\s*/?>|</p>", "\n", RegexOptions.IgnoreCase);
			var links = new List<(string url, int start, int end)> ();
			var plain = new System.Text.StringBuilder ();
			int pos = 0;
			// Anchors are the only markup this stub keeps as spans; Android's Html.fromHtml also
			// turns tags such as <b> and <i> into style spans, and here those tags are dropped and
			// only their text is kept.
			foreach (Match m in Regex.Matches (s, @"<a\s[^>]*href\s*=\s*[""']([^""']*)[""'][^>]*>(.*?)</a>|<[^>]+>", RegexOptions.IgnoreCase | RegexOptions.Singleline)) {
				plain.Append (System.Net.WebUtility.HtmlDecode (s.Substring (pos, m.Index - pos)));
				if (m.Groups[1].Success) {
					var inner = System.Net.WebUtility.HtmlDecode (Regex.Replace (m.Groups[2].Value, "<[^>]+>", ""));
					links.Add ((m.Groups[1].Value, plain.Length, plain.Length + inner.Length));
					plain.Append (inner);
				}
				pos = m.Index + m.Length;
			}
			plain.Append (System.Net.WebUtility.HtmlDecode (s.Substring (pos)));
			var result = new SpannableString (plain.ToString ().Trim ('\n'));
			foreach (var l in links.Where (l => l.end <= result.Length ()))
				result.SetSpan (new Style.URLSpan (l.url), l.start, l.end, SpanTypes.ExclusiveExclusive);
			return result;
		}
	}

	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs (IEnumerable<char> text, int start, int before, int after) { Text = text; Start = start; BeforeCount = before; AfterCount = after; }
		public IEnumerable<char> Text { get; }
		public int Start { get; }
		public int BeforeCount { get; }
		public int AfterCount { get; }
	}
}

namespace Android.Text.Method
{
	public interface IMovementMethod { }
	public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
	{
		public static IMovementMethod Instance { get; } = new LinkMovementMethod ();
	}
}

namespace Android.Text.Style
{
	public class CharacterStyle : Java.Lang.Object { }
	public class URLSpan : CharacterStyle
	{
		public URLSpan (string url) { URL = url; }
		public string URL { get; }
		// A tap on the link: the view's context opens the URL, as Android's does.
		public virtual void OnClick (Views.View widget) => widget.Context.StartActivity (new Content.Intent (Content.Intent.ActionView, Net.Uri.Parse (URL)));
	}
	public class ForegroundColorSpan : CharacterStyle
	{
		public ForegroundColorSpan (Graphics.Color color) { ForegroundColor = color; }
		public Graphics.Color ForegroundColor { get; }
	}
	public class StyleSpan : CharacterStyle
	{
		public StyleSpan (Graphics.TypefaceStyle style) { Style = style; }
		public Graphics.TypefaceStyle Style { get; }
	}
	public abstract class DynamicDrawableSpan : CharacterStyle
	{
		public const int AlignBottom = 0;
		public const int AlignBaseline = 1;
		protected DynamicDrawableSpan () { }
		protected DynamicDrawableSpan (int verticalAlignment) { VerticalAlignment = verticalAlignment; }
		public int VerticalAlignment { get; }
		public abstract Graphics.Drawables.Drawable Drawable { get; }
		/// <summary>
		/// Draws the drawable where its own bounds put it and ignores x and the line metrics;
		/// Android's DynamicDrawableSpan first moves the canvas to x and to the line position the
		/// alignment picks.
		/// </summary>
		public virtual void Draw (Graphics.Canvas canvas, Java.Lang.ICharSequence text, int start, int end, float x, int top, int y, int bottom, Graphics.Paint paint) => Drawable?.Draw (canvas);
	}
}

namespace Android.Util
{
	public interface IAttributeSet { }

	public class DisplayMetrics : Java.Lang.Object
	{
		// The stand-in screen: 360 x 640 dp at density 2 (xhdpi).
		internal const float DeviceDensity = 2f;
		public int WidthPixels { get; set; } = 720;
		public int HeightPixels { get; set; } = 1280;
		public float Density { get; set; } = DeviceDensity;
		public float ScaledDensity { get; set; } = DeviceDensity;
		public int DensityDpi { get; set; } = 320;
	}

	public enum LogPriority { Verbose = 2, Debug = 3, Info = 4, Warn = 5, Error = 6 }

	// The device log: kept in memory (the last 1000 lines) and written to standard error when DRATAVO_LOG is set.
	public static class Log
	{
		public static readonly List<string> Lines = new List<string> ();
		public static int Println (LogPriority priority, string tag, string msg)
		{
			var line = DateTime.Now.ToString ("HH:mm:ss.fff") + " " + priority.ToString ()[0] + "/" + tag + ": " + msg;
			lock (Lines) {
				Lines.Add (line);
				if (Lines.Count > 1000)
					Lines.RemoveAt (0);
			}
			if (!string.IsNullOrEmpty (System.Environment.GetEnvironmentVariable ("DRATAVO_LOG")))
				Console.Error.WriteLine (line);
			return line.Length;
		}
		public static int Verbose (string tag, string msg) => Println (LogPriority.Verbose, tag, msg);
		public static int Debug (string tag, string msg) => Println (LogPriority.Debug, tag, msg);
		public static int Info (string tag, string msg) => Println (LogPriority.Info, tag, msg);
		public static int Warn (string tag, string msg) => Println (LogPriority.Warn, tag, msg);
		public static int Error (string tag, string msg) => Println (LogPriority.Error, tag, msg);
		public static int Error (string tag, string msg, Exception e) => Println (LogPriority.Error, tag, msg + "\n" + e);
		/// <summary>
		/// Written as an ordinary error line; Android's Log.wtf logs at assert level and, depending
		/// on system settings, may end the process.
		/// </summary>
		public static int Wtf (string tag, string msg) => Println (LogPriority.Error, tag, msg);
	}
}

namespace Android.Net
{
	public class Uri : Java.Lang.Object, OS.IParcelable
	{
		readonly string text;
		readonly System.Uri parsed;
		Uri (string text) { this.text = text; System.Uri.TryCreate (text, UriKind.Absolute, out parsed); }
		public static Uri Parse (string uriString) => new Uri (uriString ?? throw new ArgumentNullException (nameof (uriString)));
		public static Uri FromFile (Java.IO.File file) => new Uri ("file://" + file.AbsolutePath);
		public string Scheme => parsed?.Scheme ?? (text.Contains (':') ? text.Substring (0, text.IndexOf (':')) : null);
		public string Host => parsed?.Host;
		public string Path => parsed != null ? System.Uri.UnescapeDataString (parsed.AbsolutePath) : text;
		public override string ToString () => text;
		public override bool Equals (object obj) => obj is Uri u && u.text == text;
		public override int GetHashCode () => text.GetHashCode ();
	}
}

namespace Android.Provider
{
	public static class MediaStore
	{
		public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
		public const string ExtraOutput = "output";

		public static class Images
		{
			public static class Media
			{
				// The picture at a file URI.
				public static Graphics.Bitmap GetBitmap (Content.ContentResolver cr, Net.Uri url) => Graphics.BitmapFactory.DecodeFile (url.Path);
			}
		}
	}
}
