// Stands in for Android.Widget: text, buttons, images, layouts, lists/grids/spinners whose adapters build their rows through GetView (rebuilt on the UI thread after each change), and toasts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
	public enum Orientation { Horizontal = 0, Vertical = 1 }
	public enum TranscriptMode { Disabled = 0, Normal = 1, AlwaysScroll = 2 }
	public enum ScrollState { Idle = 0, TouchScroll = 1, Fling = 2 }
	public enum ToastLength { Short = 0, Long = 1 }

	public class TextView : View
	{
		string text = "";
		Java.Lang.ICharSequence formatted;
		internal int mCursorDrawableRes;

		public TextView (Context context) : base (context) { }
		public TextView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public TextView (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }
		public TextView (Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base (context, attrs, defStyleAttr, defStyleRes) { }
		public TextView (IntPtr handle, Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }

		public event EventHandler<TextChangedEventArgs> TextChanged;
		public event EventHandler<EditorActionEventArgs> EditorAction;

		// Setting the text tells the text watchers (before, changed, after), as typing does.
		public string Text { get => text; set => SetText (value ?? "", null); }
		public Java.Lang.ICharSequence TextFormatted { get => formatted ?? new Java.Lang.String (text); set => SetText (value?.ToString () ?? "", value); }
		public void SetText (int resid) => Text = Context.GetString (resid);
		public void SetText (string value) => Text = value;

		void SetText (string value, Java.Lang.ICharSequence styled)
		{
			var old = text;
			formatted = styled;
			// Setting the same text again raises no TextChanged in this stub, whereas Android's
			// setText notifies its text watchers even when the text is unchanged.
			if (old == value)
				return;
			text = value;
			OnTextSet ();
			TextChanged?.Invoke (this, new TextChangedEventArgs (value, 0, old.Length, value.Length));
		}

		internal virtual void OnTextSet () { }
		public void Append (string more) => Text = text + more;

		public string Hint { get; set; }
		public void SetHint (int resid) => Hint = Context.GetString (resid);
		public InputTypes InputType { get; set; }
		public ImeAction ImeOptions { get; set; }
		public float TextSize { get; set; } = 14;
		public Color CurrentTextColor { get; private set; } = Color.Black;
		public void SetTextColor (Color color) => CurrentTextColor = color;
		/// <summary>
		/// Only the list's default color is kept, unlike Android, which keeps the whole
		/// ColorStateList and changes the color with the view's state.
		/// </summary>
		public void SetTextColor (ColorStateList colors) => CurrentTextColor = colors.DefaultColor;
		public ColorStateList LinkTextColors => ColorStateList.ValueOf (new Color (unchecked((int)0xFF0000EE)));
		public ColorStateList TextColors => ColorStateList.ValueOf (CurrentTextColor);
		public PaintFlags PaintFlags { get; set; }
		public Text.Method.IMovementMethod MovementMethod { get; set; }
		public Typeface Typeface { get; set; } = Typeface.Default;
		public void SetTypeface (Typeface tf, TypefaceStyle style) => Typeface = Typeface.Create (tf, style);
		public GravityFlags Gravity { get; set; }
		public int MaxLines { get; set; }
		/// <summary>
		/// Empty in this stub; Android switches the view to one line, which also changes its line
		/// limits and input type.
		/// </summary>
		public void SetSingleLine (bool singleLine) { }
		/// <summary>
		/// Empty in this stub, so no drawables are attached; Android loads the four resources and
		/// draws them beside the text.
		/// </summary>
		public void SetCompoundDrawablesWithIntrinsicBounds (int left, int top, int right, int bottom) { }
		public bool IsPassword => InputType.HasFlag (InputTypes.TextVariationPassword);

		// The keyboard's action key (Go, Done, Send…): the EditorAction handlers, as Android's onEditorAction runs them; true when one handled it.
		public bool OnEditorAction (ImeAction actionCode)
		{
			var args = new EditorActionEventArgs (true, actionCode, null);
			var handler = EditorAction;
			// With no handler this stub just returns false, while Android's onEditorAction still
			// runs its default action, such as moving focus on Next or hiding the keyboard on
			// Done.
			if (handler == null)
				return false;
			handler (this, args);
			return args.Handled;
		}

		public class EditorActionEventArgs : EventArgs
		{
			public EditorActionEventArgs (bool handled, ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
			public bool Handled { get; set; }
			public ImeAction ActionId { get; }
			public KeyEvent Event { get; }
		}
	}

	public class KeyEvent : Java.Lang.Object { }

	public class EditText : TextView
	{
		public EditText (Context context) : base (context) { Init (); }
		public EditText (Context context, IAttributeSet attrs) : base (context, attrs) { Init (); }
		public EditText (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { Init (); }
		public EditText (Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base (context, attrs, defStyleAttr, defStyleRes) { Init (); }
		public EditText (IntPtr handle, Runtime.JniHandleOwnership transfer) : base (handle, transfer) { Init (); }
		void Init () { Focusable = FocusableInTouchMode = true; Clickable = true; }

		public int SelectionStart { get; private set; }
		public int SelectionEnd { get; private set; }
		public void SetSelection (int index) => SetSelection (index, index);
		public void SetSelection (int start, int stop)
		{
			// This stub throws the .NET IndexOutOfRangeException where Android raises Java's
			// IndexOutOfBoundsException, and it lets through a start past the end or a negative
			// stop, which Android rejects.
			if (start < 0 || stop > Text.Length)
				throw new IndexOutOfRangeException ("setSelection " + start + " out of bounds of length " + Text.Length);
			SelectionStart = start;
			SelectionEnd = stop;
		}
		// Text set from outside leaves the cursor at its end, as typing does.
		internal override void OnTextSet () => SelectionStart = SelectionEnd = Text.Length;
	}

	public class Button : TextView
	{
		public Button (Context context) : base (context) { Clickable = true; }
		public Button (Context context, IAttributeSet attrs) : base (context, attrs) { Clickable = true; }
		public Button (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { Clickable = true; }
		public Button (Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base (context, attrs, defStyleAttr, defStyleRes) { Clickable = true; }
		public Button (IntPtr handle, Runtime.JniHandleOwnership transfer) : base (handle, transfer) { Clickable = true; }
	}

	public class CompoundButton : Button
	{
		bool isChecked;
		public CompoundButton (Context context) : base (context) { }
		public CompoundButton (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public CompoundButton (IntPtr handle, Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;
		public bool Checked {
			get => isChecked;
			set {
				if (isChecked == value)
					return;
				isChecked = value;
				CheckedChange?.Invoke (this, new CheckedChangeEventArgs (value));
				(Parent as RadioGroup)?.OnChildChecked (this);
			}
		}
		public virtual void Toggle () => Checked = !Checked;
		// A click toggles the button, then runs the click handlers.
		public override bool PerformClick ()
		{
			Toggle ();
			return base.PerformClick ();
		}

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs (bool isChecked) { IsChecked = isChecked; }
			public bool IsChecked { get; }
		}
	}

	public class CheckBox : CompoundButton
	{
		public CheckBox (Context context) : base (context) { }
		public CheckBox (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	public class RadioButton : CompoundButton
	{
		public RadioButton (Context context) : base (context) { }
		public RadioButton (Context context, IAttributeSet attrs) : base (context, attrs) { }
		// A radio button only turns on by touch.
		public override void Toggle () { if (!Checked) Checked = true; }
	}

	public class ImageView : View
	{
		public ImageView (Context context) : base (context) { }
		public ImageView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public ImageView (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }
		public ImageView (IntPtr handle, Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }

		public Drawable Drawable { get; private set; }
		// What the view shows: drawable/<name>, a bitmap's source, or the URL an image loader was asked to load into it.
		public string ImageSource { get; set; }
		public ScaleType CurrentScaleType { get; private set; } = ScaleType.FitCenter;
		public void SetImageResource (int resId)
		{
			Drawable = resId == 0 ? null : Resources.GetDrawable (resId);
			ImageSource = resId == 0 ? null : "drawable/" + Drawable;
		}
		public void SetImageDrawable (Drawable drawable) { Drawable = drawable; ImageSource = drawable?.ToString (); }
		public void SetImageBitmap (Bitmap bm) { Drawable = bm == null ? null : new BitmapDrawable (Resources, bm); ImageSource = bm?.Source; }
		public void SetScaleType (ScaleType scaleType) => CurrentScaleType = scaleType;
		/// <summary>
		/// The filter goes only onto the current drawable, and there is none to take it when no
		/// image is set; Android keeps the filter on the view and applies it to every later
		/// drawable too.
		/// </summary>
		public void SetColorFilter (Color color) => Drawable?.SetColorFilter (color, PorterDuff.Mode.SrcAtop);

		public sealed class ScaleType : Java.Lang.Object
		{
			readonly string name;
			ScaleType (string name) { this.name = name; }
			public static readonly ScaleType CenterCrop = new ScaleType ("CENTER_CROP");
			public static readonly ScaleType CenterInside = new ScaleType ("CENTER_INSIDE");
			public static readonly ScaleType FitCenter = new ScaleType ("FIT_CENTER");
			public static readonly ScaleType FitXy = new ScaleType ("FIT_XY");
			public override string ToString () => name;
		}
	}

	public class ImageButton : ImageView
	{
		public ImageButton (Context context) : base (context) { Clickable = true; }
		public ImageButton (Context context, IAttributeSet attrs) : base (context, attrs) { Clickable = true; }
	}

	public class ProgressBar : View
	{
		public ProgressBar (Context context) : base (context) { }
		public ProgressBar (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public ProgressBar (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }
		public bool Indeterminate { get; set; } = true;
		public Drawable IndeterminateDrawable { get; set; } = new Drawable ();
		/// <summary>
		/// Unlike Android, which clamps the progress into the bar's range, this stub stores any
		/// value, including ones below zero or above Max.
		/// </summary>
		public int Progress { get; set; }
		public int Max { get; set; } = 100;
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout (Context context) : base (context) { }
		public LinearLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public LinearLayout (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }
		public LinearLayout (IntPtr handle, Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }
		public Orientation Orientation { get; set; }

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height) { }
			public LayoutParams (int width, int height, float weight) : base (width, height) { Weight = weight; }
			public float Weight { get; set; }
			public GravityFlags Gravity { get; set; }
		}
	}

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout (Context context) : base (context) { }
		public RelativeLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public RelativeLayout (IntPtr handle, Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout (Context context) : base (context) { }
		public FrameLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public FrameLayout (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }
		public FrameLayout (IntPtr handle, Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }
	}

	public class RadioGroup : LinearLayout
	{
		public RadioGroup (Context context) : base (context) { }
		public RadioGroup (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public event EventHandler<CheckedChangeEventArgs> CheckedChange;
		public int CheckedRadioButtonId => Descendants ().OfType<RadioButton> ().FirstOrDefault (r => r.Checked)?.Id ?? -1;
		public void Check (int id) { if (FindViewById (id) is RadioButton r) r.Checked = true; }
		/// <summary>
		/// Clearing here raises no RadioGroup CheckedChange, because OnChildChecked ignores buttons
		/// turning off; Android's clearCheck notifies its listener with the id -1.
		/// </summary>
		public void ClearCheck () { foreach (var r in Descendants ().OfType<RadioButton> ()) r.Checked = false; }
		// One button on turns the others off.
		internal void OnChildChecked (CompoundButton b)
		{
			if (!b.Checked)
				return;
			foreach (var r in Descendants ().OfType<RadioButton> ().Where (r => r != b))
				r.Checked = false;
			CheckedChange?.Invoke (this, new CheckedChangeEventArgs (b.Id));
		}
		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs (int checkedId) { CheckedId = checkedId; }
			public int CheckedId { get; }
		}
	}

	public class Toast : Java.Lang.Object
	{
		// Every toast shown, in order.
		public static readonly List<Toast> Shown = new List<Toast> ();
		public string Text { get; private set; }
		public ToastLength Duration { get; set; }
		public static Toast MakeText (Context context, string text, ToastLength duration) => new Toast { Text = text, Duration = duration };
		public static Toast MakeText (Context context, int resId, ToastLength duration) => MakeText (context, context.GetString (resId), duration);
		public void SetText (string s) => Text = s;
		public void Show () { lock (Shown) Shown.Add (this); }
		/// <summary>
		/// Empty in this stub, so a cancelled toast stays in Shown; on Android the toast is hidden.
		/// </summary>
		public void Cancel () { }
		public override string ToString () => Text;
	}

	public abstract class DataSetObserver : Java.Lang.Object
	{
		public virtual void OnChanged () { }
		public virtual void OnInvalidated () { }
	}

	public interface IAdapter
	{
		int Count { get; }
		bool HasStableIds { get; }
		bool IsEmpty { get; }
		int ViewTypeCount { get; }
		Java.Lang.Object GetItem (int position);
		long GetItemId (int position);
		int GetItemViewType (int position);
		View GetView (int position, View convertView, ViewGroup parent);
		void RegisterDataSetObserver (DataSetObserver observer);
		void UnregisterDataSetObserver (DataSetObserver observer);
	}

	public interface IListAdapter : IAdapter
	{
		bool AreAllItemsEnabled ();
		bool IsEnabled (int position);
	}

	public interface ISpinnerAdapter : IAdapter
	{
		View GetDropDownView (int position, View convertView, ViewGroup parent);
	}

	public interface IWrapperListAdapter : IListAdapter
	{
		IListAdapter WrappedAdapter { get; }
	}

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
	{
		readonly List<DataSetObserver> observers = new List<DataSetObserver> ();
		public BaseAdapter () { }
		public BaseAdapter (IntPtr handle, Runtime.JniHandleOwnership transfer) { }

		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem (int position);
		public abstract long GetItemId (int position);
		public abstract View GetView (int position, View convertView, ViewGroup parent);
		public virtual View GetDropDownView (int position, View convertView, ViewGroup parent) => GetView (position, convertView, parent);
		public virtual bool HasStableIds => false;
		public virtual bool IsEmpty => Count == 0;
		public virtual int ViewTypeCount => 1;
		public virtual int GetItemViewType (int position) => 0;
		public virtual bool AreAllItemsEnabled () => true;
		public virtual bool IsEnabled (int position) => true;
		public virtual void RegisterDataSetObserver (DataSetObserver observer) { lock (observers) observers.Add (observer); }
		public virtual void UnregisterDataSetObserver (DataSetObserver observer) { lock (observers) observers.Remove (observer); }
		List<DataSetObserver> Observers { get { lock (observers) return observers.ToList (); } }
		public virtual void NotifyDataSetChanged () { foreach (var o in Observers) o.OnChanged (); }
		public virtual void NotifyDataSetInvalidated () { foreach (var o in Observers) o.OnInvalidated (); }
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public BaseAdapter () { }
		public BaseAdapter (IntPtr handle, Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }
		public abstract T this[int position] { get; }
		// The item as Java sees it: itself when it is a Java object, else boxed.
		public override Java.Lang.Object GetItem (int position) => this[position] is object o ? o as Java.Lang.Object ?? new Java.Lang.Boxed (o) : null;
	}

	// Shows each item's text in a TextView: the layout's root, or its android:id/text1.
	public class ArrayAdapter : BaseAdapter
	{
		readonly Context context;
		readonly int resource;
		int dropDownResource;
		protected readonly IList Items;
		public ArrayAdapter (Context context, int resource, IList objects) { this.context = context; this.resource = dropDownResource = resource; Items = objects; }
		public ArrayAdapter (Context context, int resource) : this (context, resource, new List<object> ()) { }
		public override int Count => Items.Count;
		public override Java.Lang.Object GetItem (int position) => Items[position] is object o ? o as Java.Lang.Object ?? new Java.Lang.Boxed (o) : null;
		public override long GetItemId (int position) => position;
		public void SetDropDownViewResource (int resource) => dropDownResource = resource;
		public void Add (object item) { Items.Add (item); NotifyDataSetChanged (); }
		public void Clear () { Items.Clear (); NotifyDataSetChanged (); }
		public int GetPosition (object item) => Items.IndexOf (item);
		public override View GetView (int position, View convertView, ViewGroup parent) => Row (resource, position, convertView, parent);
		public override View GetDropDownView (int position, View convertView, ViewGroup parent) => Row (dropDownResource, position, convertView, parent);

		View Row (int layout, int position, View convertView, ViewGroup parent)
		{
			var view = convertView ?? (Resources.NameOf ("Layout", layout) != null ? new LayoutInflater (context).Inflate (layout, parent, false) : new TextView (context) { Id = Android.Resource.Id.Text1 });
			// Android uses only the root view when no field id was given, and throws
			// IllegalStateException if that root is not a TextView. This stub also looks up text1
			// or the first TextView descendant, and throws InvalidOperationException. When the id
			// is not a layout, it builds a bare TextView where Android would fail to inflate.
			var text = view as TextView ?? view.FindViewById<TextView> (Android.Resource.Id.Text1) ?? view.Descendants ().OfType<TextView> ().FirstOrDefault ()
				?? throw new InvalidOperationException ("ArrayAdapter requires the resource ID to be a TextView");
			text.Text = Items[position]?.ToString ();
			return view;
		}
	}

	public class ArrayAdapter<T> : ArrayAdapter
	{
		public ArrayAdapter (Context context, int resource, T[] objects) : base (context, resource, objects.ToList ()) { }
		public ArrayAdapter (Context context, int resource, IList<T> objects) : base (context, resource, (IList)objects) { }
		public ArrayAdapter (Context context, int resource) : base (context, resource, new List<T> ()) { }
		public new T GetItem (int position) => (T)Items[position];
	}

	// What a list shows when it has header views: the headers, then the wrapped adapter's rows.
	public class HeaderViewListAdapter : Java.Lang.Object, IWrapperListAdapter
	{
		readonly IList<View> headers;
		/// <summary>
		/// The footer list is ignored, so footers never count toward Count or appear as rows,
		/// unlike Android's HeaderViewListAdapter.
		/// </summary>
		public HeaderViewListAdapter (IList<View> headerViewInfos, IList<View> footerViewInfos, IListAdapter adapter) { headers = headerViewInfos; WrappedAdapter = adapter; }
		public IListAdapter WrappedAdapter { get; }
		public int HeadersCount => headers.Count;
		public int Count => headers.Count + (WrappedAdapter?.Count ?? 0);
		public bool HasStableIds => WrappedAdapter?.HasStableIds ?? false;
		public bool IsEmpty => (WrappedAdapter?.IsEmpty ?? true);
		/// <summary>
		/// Android reports just the wrapped adapter's view type count (1 when there is none),
		/// without the extra type added here.
		/// </summary>
		public int ViewTypeCount => (WrappedAdapter?.ViewTypeCount ?? 1) + 1;
		/// <summary>
		/// A header's item is always null in this stub; Android returns the data object that was
		/// passed with that header.
		/// </summary>
		public Java.Lang.Object GetItem (int position) => position < headers.Count ? null : WrappedAdapter.GetItem (position - headers.Count);
		public long GetItemId (int position) => position < headers.Count ? -1 : WrappedAdapter.GetItemId (position - headers.Count);
		public int GetItemViewType (int position) => position < headers.Count ? -2 : WrappedAdapter.GetItemViewType (position - headers.Count);
		public View GetView (int position, View convertView, ViewGroup parent) => position < headers.Count ? headers[position] : WrappedAdapter.GetView (position - headers.Count, convertView, parent);
		/// <summary>
		/// Always false in this stub; Android returns true when every header is selectable and the
		/// wrapped adapter's items are all enabled.
		/// </summary>
		public bool AreAllItemsEnabled () => false;
		/// <summary>
		/// Headers are never enabled here, so TapRow refuses them; Android treats a header as
		/// enabled when it was added as selectable, which is the default.
		/// </summary>
		public bool IsEnabled (int position) => position >= headers.Count && WrappedAdapter.IsEnabled (position - headers.Count);
		public void RegisterDataSetObserver (DataSetObserver observer) => WrappedAdapter?.RegisterDataSetObserver (observer);
		public void UnregisterDataSetObserver (DataSetObserver observer) => WrappedAdapter?.UnregisterDataSetObserver (observer);
	}

	// A view whose children are its adapter's rows. After the adapter is set or says its data changed, the rows are rebuilt on the UI thread's next turn (a layout pass), every row through GetView, recycling the old row of the same view type.
	public abstract class AdapterView : ViewGroup
	{
		IAdapter adapter;
		readonly Observer observer;
		bool layoutPending;
		List<(View view, int type)> rows = new List<(View, int)> ();

		protected AdapterView (Context context) : base (context) { observer = new Observer (this); }
		protected AdapterView (Context context, IAttributeSet attrs) : base (context, attrs) { observer = new Observer (this); }
		protected AdapterView (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { observer = new Observer (this); }
		protected AdapterView (IntPtr handle, Runtime.JniHandleOwnership transfer) : base (handle, transfer) { observer = new Observer (this); }

		class Observer : DataSetObserver
		{
			readonly AdapterView view;
			public Observer (AdapterView view) { this.view = view; }
			public override void OnChanged () => view.ScheduleLayout ();
			public override void OnInvalidated () => view.ScheduleLayout ();
		}

		internal IAdapter RawAdapter {
			get => adapter;
			set {
				adapter?.UnregisterDataSetObserver (observer);
				adapter = value;
				adapter?.RegisterDataSetObserver (observer);
				foreach (var r in rows) r.view.Parent = null;
				rows = new List<(View, int)> ();
				ScheduleLayout ();
			}
		}

		internal void ScheduleLayout ()
		{
			lock (this) {
				if (layoutPending)
					return;
				layoutPending = true;
			}
			Looper.MainLooper.Enqueue (Layout);
		}

		// The layout pass: builds every row now (a device calls it after changing things from outside the UI thread's queue).
		public void Layout ()
		{
			lock (this)
				layoutPending = false;
			var old = rows;
			var built = new List<(View, int)> ();
			int count = adapter?.Count ?? 0;
			for (int i = 0; i < count; i++) {
				int type = adapter.GetItemViewType (i);
				var recycled = i < old.Count && old[i].type == type && type >= 0 ? old[i].view : null;
				if (recycled != null)
					recycled.Parent = null;
				var row = adapter.GetView (i, recycled, this);
				if (row.Parent != null && row.Parent != this)
					throw new Java.Lang.IllegalStateException ("The specified child already has a parent.");
				row.Parent = this;
				row.LayoutParameters ??= new MarginLayoutParams (LayoutParams.MatchParent, LayoutParams.WrapContent);
				built.Add ((row, type));
			}
			foreach (var r in old.Where (o => !built.Any (b => b.Item1 == o.view)))
				r.view.Parent = null;
			rows = built;
			OnLayoutDone ();
		}

		internal virtual void OnLayoutDone () { }

		public override int ChildCount => rows.Count;
		public override View GetChildAt (int index) => index >= 0 && index < rows.Count ? rows[index].view : null;
		/// <summary>
		/// Android throws Java's UnsupportedOperationException here, not the .NET
		/// NotSupportedException this stub uses.
		/// </summary>
		public override void AddView (View child, int index) => throw new NotSupportedException ("addView(View) is not supported in AdapterView");
		public override void RemoveView (View view) => throw new NotSupportedException ("removeView(View) is not supported in AdapterView");

		public int Count => adapter?.Count ?? 0;
		// Every row is on screen.
		public int FirstVisiblePosition => 0;
		public int LastVisiblePosition => rows.Count - 1;
		public int GetPositionForView (View view) { for (var v = view; v != null; v = v.Parent as View) { int i = rows.FindIndex (r => r.view == v); if (i >= 0) return i; } return -1; }
		public Java.Lang.Object GetItemAtPosition (int position) => adapter?.GetItem (position);
		public long GetItemIdAtPosition (int position) => adapter?.GetItemId (position) ?? -1;

		public event EventHandler<ItemClickEventArgs> ItemClick;
		public event EventHandler<ItemSelectedEventArgs> ItemSelected;
		public event EventHandler<NothingSelectedEventArgs> NothingSelected;

		// A tap on row position: the ItemClick handlers; true when there were some.
		public bool PerformItemClick (View view, int position, long id)
		{
			var handler = ItemClick;
			if (handler == null)
				return false;
			handler (this, new ItemClickEventArgs (this, view, position, id));
			return true;
		}

		// A tap on a row as a finger does it: enabled rows only.
		public bool TapRow (int position)
		{
			if (adapter == null || position < 0 || position >= adapter.Count || (adapter is IListAdapter l && !l.IsEnabled (position)))
				return false;
			return PerformItemClick (GetChildAt (position), position, adapter.GetItemId (position));
		}

		// A long press on a row: the context menu of a list registered for one.
		public bool LongTapRow (int position)
		{
			if (adapter == null || position < 0 || position >= adapter.Count)
				return false;
			return ShowContextMenu (GetChildAt (position), new AdapterContextMenuInfo (GetChildAt (position), position, adapter.GetItemId (position)));
		}

		internal void RaiseItemSelected (int position)
		{
			if (position >= 0)
				ItemSelected?.Invoke (this, new ItemSelectedEventArgs (this, GetChildAt (position), position, GetItemIdAtPosition (position)));
			else
				NothingSelected?.Invoke (this, new NothingSelectedEventArgs (this));
		}

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs (AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}

		public class ItemSelectedEventArgs : ItemClickEventArgs
		{
			public ItemSelectedEventArgs (AdapterView parent, View view, int position, long id) : base (parent, view, position, id) { }
		}

		public class NothingSelectedEventArgs : EventArgs
		{
			public NothingSelectedEventArgs (AdapterView parent) { Parent = parent; }
			public AdapterView Parent { get; }
		}

		public class AdapterContextMenuInfo : Java.Lang.Object, IContextMenuContextMenuInfo
		{
			public AdapterContextMenuInfo (View targetView, int position, long id) { TargetView = targetView; Position = position; Id = id; }
			public View TargetView { get; }
			public int Position { get; }
			public long Id { get; }
		}
	}

	public abstract class AbsListView : AdapterView
	{
		protected AbsListView (Context context) : base (context) { }
		protected AbsListView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		protected AbsListView (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }
		protected AbsListView (IntPtr handle, Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }

		public virtual IListAdapter Adapter { get => (IListAdapter)RawAdapter; set => RawAdapter = value; }
		public TranscriptMode TranscriptMode { get; set; }
		public int SelectedPosition { get; private set; } = -1;
		/// <summary>
		/// Only stores the position in this stub; Android also scrolls the list to show that row.
		/// </summary>
		public void SetSelection (int position) => SelectedPosition = position;

		public event EventHandler<ScrollEventArgs> Scroll;
		public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;

		// A fling to firstVisibleItem: the scroll-state handlers (touch, then idle) and the scroll handler.
		public void ScrollTo (int firstVisibleItem)
		{
			ScrollStateChanged?.Invoke (this, new ScrollStateChangedEventArgs (this, ScrollState.TouchScroll));
			Scroll?.Invoke (this, new ScrollEventArgs (this, firstVisibleItem, ChildCount - firstVisibleItem, Count));
			ScrollStateChanged?.Invoke (this, new ScrollStateChangedEventArgs (this, ScrollState.Idle));
		}

		internal override void OnLayoutDone () => Scroll?.Invoke (this, new ScrollEventArgs (this, FirstVisiblePosition, ChildCount, Count));

		public class ScrollEventArgs : EventArgs
		{
			public ScrollEventArgs (AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount) { View = view; FirstVisibleItem = firstVisibleItem; VisibleItemCount = visibleItemCount; TotalItemCount = totalItemCount; }
			public AbsListView View { get; }
			public int FirstVisibleItem { get; }
			public int VisibleItemCount { get; }
			public int TotalItemCount { get; }
		}

		public class ScrollStateChangedEventArgs : EventArgs
		{
			public ScrollStateChangedEventArgs (AbsListView view, ScrollState scrollState) { View = view; ScrollState = scrollState; }
			public AbsListView View { get; }
			public ScrollState ScrollState { get; }
		}
	}

	public class ListView : AbsListView
	{
		readonly List<View> headers = new List<View> ();
		IListAdapter plain;
		public ListView (Context context) : base (context) { }
		public ListView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public ListView (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }
		public ListView (IntPtr handle, Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }

		// With header views, the adapter read back is a HeaderViewListAdapter wrapping the one set, and positions count the headers.
		public override IListAdapter Adapter {
			get => base.Adapter;
			set { plain = value; base.Adapter = headers.Count > 0 ? new HeaderViewListAdapter (headers, new List<View> (), value) : value; }
		}
		public void AddHeaderView (View v) => AddHeaderView (v, null, true);
		/// <summary>
		/// The data and isSelectable arguments are ignored in this stub, unlike Android, which
		/// keeps them for the header's item and enabled state.
		/// </summary>
		public void AddHeaderView (View v, Java.Lang.Object data, bool isSelectable)
		{
			headers.Add (v);
			if (plain != null)
				Adapter = plain;
		}
		public bool RemoveHeaderView (View v) { bool removed = headers.Remove (v); if (removed) Adapter = plain; return removed; }
		public int HeaderViewsCount => headers.Count;
		/// <summary>
		/// Fixed at 0, since this stub has no footer views.
		/// </summary>
		public int FooterViewsCount => 0;
		public Drawable Divider { get; set; }
		public int DividerHeight { get; set; } = 1;
		/// <summary>
		/// The y offset is ignored, and only the position is recorded; Android places that row y
		/// pixels below the list's top edge.
		/// </summary>
		public void SetSelectionFromTop (int position, int y) => SetSelection (position);
	}

	public class GridView : AbsListView
	{
		public GridView (Context context) : base (context) { }
		public GridView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public GridView (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }
		public GridView (IntPtr handle, Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }
		public int NumColumns { get; set; } = 1;
	}

	// A spinner: its rows are the adapter's items; the selection starts at the first and each change is announced after layout.
	public class Spinner : AdapterView
	{
		int selected = -1, announced = -1;
		public Spinner (Context context) : base (context) { }
		public Spinner (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public Spinner (IntPtr handle, Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }
		public ISpinnerAdapter Adapter { get => (ISpinnerAdapter)RawAdapter; set { RawAdapter = value; announced = -1; selected = value?.Count > 0 ? 0 : -1; } }
		public int SelectedItemPosition => selected;
		public Java.Lang.Object SelectedItem => selected >= 0 ? GetItemAtPosition (selected) : null;
		public long SelectedItemId => selected >= 0 ? GetItemIdAtPosition (selected) : long.MinValue;
		public void SetSelection (int position) { selected = position; ScheduleLayout (); }
		public void SetSelection (int position, bool animate) => SetSelection (position);
		internal override void OnLayoutDone ()
		{
			if (selected < 0 && Count > 0)
				selected = 0;
			if (selected >= Count)
				selected = Count - 1;
			if (selected != announced) {
				announced = selected;
				RaiseItemSelected (selected);
			}
		}
		// A pick from the open spinner: selects row position.
		public bool Pick (int position)
		{
			if (position < 0 || position >= Count)
				return false;
			SetSelection (position);
			Layout ();
			return true;
		}
	}
}
