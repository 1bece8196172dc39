/*
 * Applies typefaces from FontCache to text views. The font name comes either from the otherFont
 * value of the view's CustomFonts XML attributes or is passed directly. The attribute overload
 * reads the name and hands it to the name overload, which leaves the view unchanged for a null or
 * empty name.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace Dalvoza.Android
{
    internal class CustomFontHelper
    {
        public CustomFontHelper()
        {
        }

        public static void SetCustomFont(TextView textView, Context context, IAttributeSet attrs)
        {
            TypedArray typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.CustomFonts);
            string fontName = typedArray.GetString(Resource.Styleable.CustomFonts_otherFont);

            SetCustomFont(textView, context, fontName);
            // Recycled once the name has been read, returning the attribute array for reuse.
            typedArray.Recycle();
        }

        public static void SetCustomFont(TextView textView, Context context, string name, TypefaceStyle? fontStyle = null)
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            
            Typeface font = FontCache.GetFont(name, context);

            // With no style given, the view keeps its current style, falling back to Normal when
            // it has no typeface yet.
            if(!fontStyle.HasValue)
            {
                fontStyle = TypefaceStyle.Normal;
                if (textView.Typeface != null)
                {
                    fontStyle = textView.Typeface.Style;
                }
            }

            textView.SetTypeface(font, fontStyle.Value);
        }
    }
}
