// Stands in for Android.Graphics (colours, bitmaps, typefaces, canvas, paint) and its drawables: values the screens set and read; nothing is drawn.
using System;
using System.Globalization;
using System.IO;

namespace Android.Graphics
{
	public struct Color
	{
		readonly int argb;
		public Color (int argb) { this.argb = argb; }
		public Color (int r, int g, int b) : this (r, g, b, 255) { }
		public Color (int r, int g, int b, int a) { argb = a << 24 | (r & 255) << 16 | (g & 255) << 8 | b & 255; }
		public byte A => (byte)(argb >> 24);
		public byte R => (byte)(argb >> 16);
		public byte G => (byte)(argb >> 8);
		public byte B => (byte)argb;
		public int ToArgb () => argb;
		public static implicit operator int (Color c) => c.argb;
		public static Color Transparent => new Color (0);
		public static Color Black => new Color (unchecked((int)0xFF000000));
		public static Color White => new Color (-1);
		public static Color Red => new Color (unchecked((int)0xFFFF0000));
		public static Color Gray => new Color (unchecked((int)0xFF888888));

		// #RGB, #RRGGBB or #AARRGGBB.
		public static Color ParseColor (string s)
		{
			var hex = s.TrimStart ('#');
			if (hex.Length == 3)
				hex = string.Concat (hex[0], hex[0], hex[1], hex[1], hex[2], hex[2]);
			// Colour names such as "red" make uint.Parse throw here, while Android's ParseColor
			// accepts a few names.
			uint v = uint.Parse (hex, NumberStyles.HexNumber);
			return new Color (unchecked((int)(hex.Length == 6 ? v | 0xFF000000 : v)));
		}
		public override string ToString () => "#" + ((uint)argb).ToString ("X8");
	}

	[Flags] public enum PaintFlags { AntiAlias = 1, UnderlineText = 8, StrikeThruText = 16 }
	public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

	public class Typeface : Java.Lang.Object
	{
		public string FamilyName { get; }
		public TypefaceStyle Style { get; }
		Typeface (string family, TypefaceStyle style) { FamilyName = family; Style = style; }
		public static readonly Typeface Default = new Typeface ("sans-serif", TypefaceStyle.Normal);
		// A font the app packs as an asset; it must exist.
		public static Typeface CreateFromAsset (Content.Res.AssetManager assets, string path)
		{
			// The asset is only opened to check that it exists, and no font data is read.
			using (assets.Open (path)) { }
			return new Typeface (path, TypefaceStyle.Normal);
		}
		public static Typeface Create (Typeface family, TypefaceStyle style) => new Typeface (family?.FamilyName ?? "sans-serif", style);
	}

	public class Bitmap : Java.Lang.Object
	{
		public int Width { get; }
		public int Height { get; }
		// Where the bitmap came from (file, resource or URL), for whoever shows it, and the bytes of the file it was decoded from.
		public string Source { get; internal set; }
		internal byte[] Data;
		internal Bitmap (int width, int height, string source) { Width = width; Height = height; Source = source; }
		public bool IsRecycled { get; private set; }
		public void Recycle () => IsRecycled = true;
		public static Bitmap CreateBitmap (int width, int height, Config config) => new Bitmap (width, height, null);
		public static Bitmap CreateBitmap (Bitmap source, int x, int y, int width, int height) => new Bitmap (width, height, source.Source);
		public sealed class Config : Java.Lang.Object
		{
			Config () { }
			public static readonly Config Argb8888 = new Config ();
			public static readonly Config Rgb565 = new Config ();
		}
		// Writes the decoded file's bytes as they were.
		public bool Compress (CompressFormat format, int quality, Stream stream) { stream.Write (Data ?? new byte[0], 0, Data?.Length ?? 0); return true; }
		public enum CompressFormat { Jpeg, Png }
	}

	// Reads a PNG's or JPEG's size from its header and keeps its bytes; other data decodes to null, as Android's decoder answers.
	public static class BitmapFactory
	{
		public class Options : Java.Lang.Object
		{
			public int InSampleSize { get; set; } = 1;
			public bool InJustDecodeBounds { get; set; }
			public int OutWidth { get; set; }
			public int OutHeight { get; set; }
		}

		public static Bitmap DecodeStream (Stream stream) => Decode (stream, null, (stream as FileStream)?.Name ?? "stream");
		public static Bitmap DecodeFile (string path, Options options)
		{
			if (!File.Exists (path))
				return null;
			using (var s = File.OpenRead (path))
				return Decode (s, options, path);
		}
		public static Bitmap DecodeFile (string path) => DecodeFile (path, null);
		/// <summary>
		/// No image is decoded: each resource gives a 1×1 bitmap that has no bytes, so Compress
		/// writes nothing for it.
		/// </summary>
		public static Bitmap DecodeResource (Content.Res.Resources res, int id) => new Bitmap (1, 1, "drawable://" + id);

		static Bitmap Decode (Stream s, Options options, string source)
		{
			var all = new MemoryStream ();
			s.CopyTo (all);
			var head = all.ToArray ();
			int n = head.Length;
			int w = 0, h = 0;
			if (n >= 24 && head[0] == 0x89 && head[1] == 'P') {
				w = head[16] << 24 | head[17] << 16 | head[18] << 8 | head[19];
				h = head[20] << 24 | head[21] << 16 | head[22] << 8 | head[23];
			} else if (n >= 2 && head[0] == 0xFF && head[1] == 0xD8) {
				// A JPEG's size is not read from its markers and always comes out as 1×1.
				w = h = 1;
			} else
				return null;
			int sample = Math.Max (1, options?.InSampleSize ?? 1);
			if (options != null) { options.OutWidth = w; options.OutHeight = h; }
			// The width and height are divided by InSampleSize exactly as given; Android rounds
			// the sample down to a power of two. For example, a sample of 3 turns 300×200 into
			// 100×66 here.
			return options?.InJustDecodeBounds == true ? null : new Bitmap (Math.Max (1, w / sample), Math.Max (1, h / sample), source) { Data = head };
		}
	}

	public class Rect : Java.Lang.Object
	{
		public int Left, Top, Right, Bottom;
		public Rect () { }
		public Rect (int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public int Width () => Right - Left;
		public int Height () => Bottom - Top;
		public void Set (int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
	}

	public class RectF : Java.Lang.Object
	{
		public float Left, Top, Right, Bottom;
		public RectF (float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
	}

	public class Shader : Java.Lang.Object
	{
		public sealed class TileMode : Java.Lang.Object
		{
			TileMode () { }
			public static readonly TileMode Clamp = new TileMode ();
			public static readonly TileMode Repeat = new TileMode ();
		}
	}

	public class BitmapShader : Shader
	{
		public Bitmap Bitmap { get; }
		public BitmapShader (Bitmap bitmap, TileMode tileX, TileMode tileY) { Bitmap = bitmap; }
	}

	// Drawing onto a bitmap makes it show what the paint's bitmap shader showed.
	public class Canvas : Java.Lang.Object
	{
		readonly Bitmap target;
		public Canvas () { }
		public Canvas (Bitmap bitmap) { target = bitmap; }
		void Paint (Paint paint) { if (target != null && paint?.Shader is BitmapShader b) target.Source = b.Bitmap.Source; }
		public void DrawRoundRect (RectF rect, float rx, float ry, Paint paint) => Paint (paint);
		public void DrawCircle (float cx, float cy, float radius, Paint paint) => Paint (paint);
		public void DrawBitmap (Bitmap bitmap, float left, float top, Paint paint) { if (target != null) target.Source = bitmap.Source; }
		int saves;
		public float TranslateX { get; private set; }
		public float TranslateY { get; private set; }
		public int Save () => ++saves;
		/// <summary>
		/// Translation goes back to zero rather than to what it was at the matching Save, so nested
		/// saves do not restore outer translations.
		/// </summary>
		public void Restore () { saves--; TranslateX = TranslateY = 0; }
		public void Translate (float dx, float dy) { TranslateX += dx; TranslateY += dy; }
	}

	public class Paint : Java.Lang.Object
	{
		public float TextSize { get; set; } = 14;
		public Color Color { get; set; }
		public PaintFlags Flags { get; set; }
		public bool AntiAlias { get => Flags.HasFlag (PaintFlags.AntiAlias); set => Flags = value ? Flags | PaintFlags.AntiAlias : Flags & ~PaintFlags.AntiAlias; }
		public Shader Shader { get; private set; }
		public Shader SetShader (Shader shader) => Shader = shader;
		public class FontMetricsInt : Java.Lang.Object
		{
			public int Ascent, Descent, Top, Bottom, Leading;
		}
		// Metrics of the default face at this size.
		public FontMetricsInt GetFontMetricsInt () => new FontMetricsInt { Ascent = -(int)Math.Round (TextSize * 0.93), Descent = (int)Math.Round (TextSize * 0.24), Top = -(int)Math.Round (TextSize * 1.06), Bottom = (int)Math.Round (TextSize * 0.27) };
	}

	public class PorterDuff : Java.Lang.Object
	{
		public sealed class Mode : Java.Lang.Object
		{
			readonly string name;
			Mode (string name) { this.name = name; }
			public static readonly Mode SrcIn = new Mode ("SRC_IN");
			public static readonly Mode SrcAtop = new Mode ("SRC_ATOP");
			public static readonly Mode Multiply = new Mode ("MULTIPLY");
			public override string ToString () => name;
		}
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object
	{
		// The app resource this came from, 0 when built in code.
		public int ResourceId { get; internal set; }
		public Rect Bounds { get; set; } = new Rect ();
		public virtual int IntrinsicWidth => -1;
		public virtual int IntrinsicHeight => -1;
		public Color? ColorFilter { get; private set; }
		public void SetBounds (int left, int top, int right, int bottom) => Bounds = new Rect (left, top, right, bottom);
		/// <summary>
		/// The mode is ignored; only the colour is kept.
		/// </summary>
		public void SetColorFilter (Color color, PorterDuff.Mode mode) => ColorFilter = color;
		public void ClearColorFilter () => ColorFilter = null;
		public virtual void Draw (Canvas canvas) { }
		public override string ToString () => ResourceId != 0 ? Content.Res.Resources.NameOf ("Drawable", ResourceId) ?? "drawable" : GetType ().Name;
	}

	public class ColorDrawable : Drawable
	{
		public Color Color { get; set; }
		public ColorDrawable (Color color) { Color = color; }
		public override string ToString () => Color.ToString ();
	}

	public class BitmapDrawable : Drawable
	{
		public Bitmap Bitmap { get; }
		public BitmapDrawable (Content.Res.Resources res, Bitmap bitmap) { Bitmap = bitmap; }
		public override int IntrinsicWidth => Bitmap?.Width ?? -1;
		public override int IntrinsicHeight => Bitmap?.Height ?? -1;
		public override string ToString () => Bitmap?.Source ?? base.ToString ();
	}

	public class GradientDrawable : Drawable
	{
		public int Color { get; private set; }
		public int StrokeWidth { get; private set; }
		public Color StrokeColor { get; private set; }
		public void SetColor (int argb) => Color = argb;
		public void SetStroke (int width, Color color) { StrokeWidth = width; StrokeColor = color; }
	}

	public class LayerDrawable : Drawable
	{
		readonly (int id, Drawable drawable)[] layers;
		public LayerDrawable ((int id, Drawable drawable)[] layers) { this.layers = layers; }
		public int NumberOfLayers => layers.Length;
		public Drawable GetDrawable (int index) => layers[index].drawable;
		public Drawable FindDrawableByLayerId (int id) => Array.Find (layers, l => l.id == id).drawable;
	}
}
