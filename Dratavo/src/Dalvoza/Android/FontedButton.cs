/*
 * A Button that applies a custom font from its XML attributes through CustomFontHelper.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Dalvoza.Android
{
    class FontedButton : Button
    {
        /// <summary>
        /// Used by the runtime when wrapping an existing Java object; no font is applied.
        /// </summary>
        protected FontedButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Code-only construction has no attributes, so the default font stays.
        /// </summary>
        public FontedButton(Context context) : base(context)
        {
        }

        /// <summary>
        /// Layout inflation uses this overload; the font is read from attrs.
        /// </summary>
        public FontedButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            CustomFontHelper.SetCustomFont(this, context, attrs);
        }

        public FontedButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            CustomFontHelper.SetCustomFont(this, context, attrs);
        }

        public FontedButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            CustomFontHelper.SetCustomFont(this, context, attrs);
        }
    }
}
