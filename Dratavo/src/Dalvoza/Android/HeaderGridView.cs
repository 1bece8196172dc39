/*
 * Puts header views in the first cells of a GridView by wrapping the adapter that is set in
 * HeaderAdapter, which serves the headers at positions below their count and shifts the rest onto
 * the wrapped adapter. Each header fills one grid cell.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Dalvoza.Android
{
    /// <summary>
    /// A grid with header views above its items. The adapter set on it is wrapped so that the headers
    /// come first; a header's item id is -1.
    /// </summary>
    public class HeaderGridView : GridView
    {
        readonly List<View> _headers = new List<View>();
        IListAdapter _adapter;

        public HeaderGridView(Context context) : base(context)
        {
        }

        public HeaderGridView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public HeaderGridView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        public void AddHeaderView(View view)
        {
            _headers.Add(view);
            // Setting the adapter again rebuilds the wrapper so the grid sees the new count.
            if (_adapter != null)
                Adapter = _adapter;
        }

        public new IListAdapter Adapter
        {
            // Returns the wrapper, not the adapter that was set.
            get { return base.Adapter; }
            set
            {
                _adapter = value;
                // Null clears the grid's adapter without wrapping.
                base.Adapter = value == null ? null : new HeaderAdapter(_headers, value);
            }
        }

        class HeaderAdapter : BaseAdapter, IWrapperListAdapter
        {
            readonly List<View> _headers;

            public HeaderAdapter(List<View> headers, IListAdapter adapter)
            {
                _headers = headers;
                WrappedAdapter = adapter;
            }

            public IListAdapter WrappedAdapter { get; }

            public override int Count => _headers.Count + WrappedAdapter.Count;

            public override Java.Lang.Object GetItem(int position) => position < _headers.Count ? null : WrappedAdapter.GetItem(position - _headers.Count);

            public override long GetItemId(int position) => position < _headers.Count ? -1 : WrappedAdapter.GetItemId(position - _headers.Count);

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                // With 2 headers, position 5 is row 3 of the wrapped adapter. A recycled header
                // view is not passed on as convertView, so the wrapped adapter never rebinds a
                // header.
                return position < _headers.Count ? _headers[position] : WrappedAdapter.GetView(position - _headers.Count, _headers.Contains(convertView) ? null : convertView, parent);
            }
        }
    }
}
