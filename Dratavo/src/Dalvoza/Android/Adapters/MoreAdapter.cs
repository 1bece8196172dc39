/*
 * Lists the given titles one per row in a plain text row; UpdateTitles swaps the whole array and
 * redraws.
 */
using Android.App;
using Android.Views;
using Android.Widget;

namespace Dalvoza.Android.Adapters
{
    /// <summary>The rows of the more tab, one title each; the first is the user's status.</summary>
    public class MoreAdapter : BaseAdapter<string>
    {
        readonly Activity _context;
        string[] _titles;

        public MoreAdapter(Activity context, string[] titles)
        {
            _context = context;
            _titles = titles;
        }

        public void UpdateTitles(string[] titles)
        {
            // The array is kept by reference, so later changes to it show on the next redraw.
            _titles = titles;
            NotifyDataSetChanged();
        }

        public override string this[int position] => _titles[position];

        public override int Count => _titles.Length;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // The cast needs the SpinnerItem layout's root to be a TextView, since recycled rows
            // are cast the same way.
            var view = (TextView)(convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.SpinnerItem, parent, false));
            view.Text = _titles[position];
            return view;
        }
    }
}
