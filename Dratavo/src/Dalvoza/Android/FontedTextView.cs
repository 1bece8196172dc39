/*
 * A TextView whose typeface is applied through CustomFontHelper. The constructors that take an
 * attribute set pass the XML attributes to it, and SetCustomFont applies a font by name at run
 * time. The IntPtr constructor is used by the Xamarin runtime when it wraps an existing Java
 * object, and it applies no font.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Runtime;
using Android.Widget;

namespace Dalvoza.Android
{
	internal class FontedTextView : TextView
	{
		private const string Tag = "TextView";

		protected FontedTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public FontedTextView(Context context) : this(context, null)
		{
		}

		public FontedTextView(Context context, IAttributeSet attrs) : this(context, attrs, default(int))
		{
			CustomFontHelper.SetCustomFont(this, context, attrs);
		}

		public FontedTextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			CustomFontHelper.SetCustomFont(this, context, attrs);
		}

		public void SetCustomFont(string font, TypefaceStyle? fontStyle = null)
		{
			CustomFontHelper.SetCustomFont(this, this.Context, font, fontStyle);
		}
	}
}
