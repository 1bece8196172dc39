/*
 * Picasso transformation that paints the image through a rounded rectangle onto a same-sized
 * transparent bitmap.
 */
using Android.Graphics;
using Squareup.Picasso;

namespace Dalvoza.Android.Extensions
{
	/// <summary>Crops an image to a rounded rectangle, inset by margin, with corners of the given radius.</summary>
	public class RoundedTransformation : Java.Lang.Object, ITransformation
	{
		readonly int _margin;
		readonly int _radius;

		public RoundedTransformation(int margin, int radius)
		{
			_margin = margin;
			_radius = radius;
		}

		/// <summary>
		/// The key holds both values, so Picasso caches each margin and radius combination apart.
		/// </summary>
		public string Key => "rounded(margin=" + _margin + ", radius=" + _radius + ")";

		public Bitmap Transform(Bitmap source)
		{
			var output = Bitmap.CreateBitmap(source.Width, source.Height, Bitmap.Config.Argb8888);
			var paint = new Paint { AntiAlias = true };
			paint.SetShader(new BitmapShader(source, Shader.TileMode.Clamp, Shader.TileMode.Clamp));
			// With 100×100 and margin 4 the shape spans 4 to 96 on each axis; the margin band
			// stays transparent.
			new Canvas(output).DrawRoundRect(new RectF(_margin, _margin, source.Width - _margin, source.Height - _margin), _radius, _radius, paint);
			if (source != output)
				source.Recycle();
			return output;
		}
	}
}
