/*
 * A GridView that, when its height is wrap_content, measures tall enough to hold all of its
 * content.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Dalvoza.Android
{
    class ExpandedGridView : GridView
    {
        public ExpandedGridView(Context context) : base(context)
        {
        }

        public ExpandedGridView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ExpandedGridView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected override void OnMeasure (int widthMeasureSpec, int heightMeasureSpec)
        {
            if (LayoutParameters.Height == WindowManagerLayoutParams.WrapContent)
            {
                // int.MaxValue >> 2 is the largest size that fits in a MeasureSpec, whose top two
                // bits hold the mode; AtMost lets the grid take its full content height.
                heightMeasureSpec = MeasureSpec.MakeMeasureSpec(int.MaxValue >> 2, MeasureSpecMode.AtMost);
            }
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }
    }
}
