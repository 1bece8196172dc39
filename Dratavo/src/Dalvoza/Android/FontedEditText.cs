/*
 * An EditText that applies a custom font from its XML attributes through CustomFontHelper.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Dalvoza.Android
{
    class FontedEditText : EditText
    {
        private const string Tag = "EditText";

        /// <summary>
        /// Runtime wrapping constructor; it applies no font.
        /// </summary>
        protected FontedEditText(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Chains to the attribute overload with null, so CustomFontHelper is also called here,
        /// with no attributes.
        /// </summary>
        public FontedEditText(Context context) : this(context, null)
        {
        }

        public FontedEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            CustomFontHelper.SetCustomFont(this, context, attrs);
        }

        public FontedEditText(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            CustomFontHelper.SetCustomFont(this, context, attrs);
        }
    }
}
