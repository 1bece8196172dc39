/*
 * Picasso transformation: a centre square of the image, painted as a circle on a transparent
 * bitmap.
 */
using System;
using Android.Graphics;
using Squareup.Picasso;

namespace Dalvoza.Android.Extensions
{
	/// <summary>Crops an image to the largest centred circle.</summary>
	public class PicassoCircleTransformation : Java.Lang.Object, ITransformation
	{
		public string Key => "circle";

		public Bitmap Transform(Bitmap source)
		{
			var size = Math.Min(source.Width, source.Height);
			// For 200×100, size is 100 and the crop starts at x 50, y 0.
			var squared = Bitmap.CreateBitmap(source, (source.Width - size) / 2, (source.Height - size) / 2, size, size);
			var output = Bitmap.CreateBitmap(size, size, Bitmap.Config.Argb8888);
			var paint = new Paint { AntiAlias = true };
			paint.SetShader(new BitmapShader(squared, Shader.TileMode.Clamp, Shader.TileMode.Clamp));
			new Canvas(output).DrawCircle(size / 2f, size / 2f, size / 2f, paint);
			// CreateBitmap can return the source itself when the crop covers all of it, so this
			// keeps it from being recycled twice.
			if (squared != source)
				squared.Recycle();
			source.Recycle();
			return output;
		}
	}
}
