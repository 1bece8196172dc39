/*
 * Recolours the GradientDrawable layer with id myCircleColor inside a LayerDrawable to a colour
 * resource, and does nothing if that layer is missing.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.App;
using Android.Util;

namespace Dalvoza.Android.Extensions
{
	public static class DrawableExtensions
	{
		public static void SetInnerColor(this LayerDrawable drawable, int colorResource)
		{
			var colorDrawable = (GradientDrawable)drawable.FindDrawableByLayerId(Resource.Id.myCircleColor);
			if(colorDrawable == null)
			{
				return;
			}

			colorDrawable.SetColor(Application.Context.Resources.GetColor(colorResource));
		}
	}
}
