// Stands in for Android.Views: the view tree (ids, state, focus, click/long-click), view groups, the layout inflater reading the app's Resources/layout XML, menus from Resources/menu, windows and the soft keyboard.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
	public enum MeasureSpecMode { Unspecified = 0, Exactly = 0x40000000, AtMost = int.MinValue }
	public enum WindowFeatures { NoTitle = 1, ActionBar = 8 }
	[Flags] public enum SoftInput { StateUnspecified = 0, StateHidden = 2, StateAlwaysHidden = 3, AdjustResize = 0x10, AdjustPan = 0x20 }
	[Flags] public enum ShowAsAction { Never = 0, IfRoom = 1, Always = 2, WithText = 4, CollapseActionView = 8 }
	[Flags] public enum WindowManagerFlags { KeepScreenOn = 0x80, Fullscreen = 0x400, ShowWhenLocked = 0x80000, TurnScreenOn = 0x200000, DismissKeyguard = 0x400000 }
	public enum GravityFlags { NoGravity = 0, Center = 17, Left = 3, Right = 5, Top = 48, Bottom = 80 }

	public interface IViewParent { }
	public interface IContextMenuContextMenuInfo { }

	public class View : Java.Lang.Object
	{
		ViewStates visibility;
		bool enabled = true;
		ViewTreeObserver observer;
		Dictionary<int, Java.Lang.Object> keyedTags;

		public View (Context context) { Context = context; }
		public View (Context context, IAttributeSet attrs) : this (context) { }
		public View (Context context, IAttributeSet attrs, int defStyleAttr) : this (context) { }
		public View (Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this (context) { }
		public View (IntPtr handle, Runtime.JniHandleOwnership transfer) { }

		public Context Context { get; private set; }
		internal void SetContext (Context context) => Context ??= context;
		public Resources Resources => Context?.Resources ?? App.Application.Context.Resources;
		public int Id { get; set; } = -1;
		public Java.Lang.Object Tag { get; set; }
		public void SetTag (int key, Java.Lang.Object tag) => (keyedTags ??= new Dictionary<int, Java.Lang.Object> ())[key] = tag;
		public Java.Lang.Object GetTag (int key) => keyedTags != null && keyedTags.TryGetValue (key, out var t) ? t : null;
		public string ContentDescription { get; set; }

		public virtual ViewStates Visibility { get => visibility; set => visibility = value; }
		public virtual bool Enabled { get => enabled; set => enabled = value; }
		public bool Clickable { get; set; }
		public bool LongClickable { get; set; }
		public bool Focusable { get; set; }
		public bool FocusableInTouchMode { get; set; }
		public virtual bool Selected { get; set; }
		public bool Activated { get; set; }
		public float Alpha { get; set; } = 1;
		public float TranslationX { get; set; }
		public float TranslationY { get; set; }

		public IViewParent Parent { get; internal set; }
		public View RootView { get { var v = this; while (v.Parent is View p) v = p; return v; } }
		// Shown when it and all its ancestors are visible and its root is an activity's or a dialog's window.
		public bool IsShown { get { for (View v = this; v != null; v = v.Parent as View) if (v.Visibility != ViewStates.Visible || (v.Parent is ViewGroup g && !g.ShowsChild (v))) return false; return RootView.Window != null; } }
		internal Window Window { get; set; }
		public bool IsAttachedToWindow => RootView.Window != null;
		public IBinder WindowToken => RootView.Window?.Token;
		public ViewTreeObserver ViewTreeObserver => RootView == this ? observer ??= new ViewTreeObserver () : RootView.ViewTreeObserver;

		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		public Drawable Background { get; set; }
		public void SetBackgroundColor (Color color) => Background = new ColorDrawable (color);
		public void SetBackgroundResource (int resid) => Background = resid == 0 ? null : Resources.GetDrawable (resid);
		public void SetBackgroundDrawable (Drawable d) => Background = d;
		/// <summary>
		/// This stub drops the padding; Android stores it and uses it when measuring and drawing.
		/// </summary>
		public void SetPadding (int left, int top, int right, int bottom) { }

		// No layout runs: sizes are what measuring with the layout parameters gives (0 where they ask for the parent's or the content's size).
		public int Left => 0;
		public int Top => 0;
		public int Width => MeasuredWidth;
		public int Height => MeasuredHeight;
		public int MeasuredWidth { get; private set; }
		public int MeasuredHeight { get; private set; }
		public void Measure (int widthMeasureSpec, int heightMeasureSpec) => OnMeasure (widthMeasureSpec, heightMeasureSpec);
		protected virtual void OnMeasure (int widthMeasureSpec, int heightMeasureSpec)
			=> SetMeasuredDimension (MeasureSpec.GetMode (widthMeasureSpec) == MeasureSpecMode.Exactly ? MeasureSpec.GetSize (widthMeasureSpec) : 0, MeasureSpec.GetMode (heightMeasureSpec) == MeasureSpecMode.Exactly ? MeasureSpec.GetSize (heightMeasureSpec) : 0);
		protected void SetMeasuredDimension (int measuredWidth, int measuredHeight) { MeasuredWidth = measuredWidth; MeasuredHeight = measuredHeight; }
		public void Invalidate () { }
		public void PostInvalidate () { }
		public void RequestLayout () => (Parent as View)?.RequestLayout ();
		public bool Post (Action action) { Looper.MainLooper.Enqueue (action); return true; }
		public bool PostDelayed (Action action, long delayMillis) { Looper.MainLooper.Enqueue (action, delayMillis); return true; }
		public ViewPropertyAnimator Animate () => new ViewPropertyAnimator (this);

		public event EventHandler Click;
		public event EventHandler<LongClickEventArgs> LongClick;
		public event EventHandler<FocusChangeEventArgs> FocusChange;

		// Runs the click handlers (as Android's performClick does, whatever the view's state); true when there was one.
		public virtual bool PerformClick ()
		{
			var handler = Click;
			handler?.Invoke (this, EventArgs.Empty);
			return handler != null;
		}

		// Runs the long-click handlers; unhandled, opens the context menu of a view registered for one.
		public virtual bool PerformLongClick ()
		{
			var args = new LongClickEventArgs (true);
			var handler = LongClick;
			if (handler != null) {
				handler (this, args);
				if (args.Handled)
					return true;
			}
			return ShowContextMenu ();
		}

		// What a finger does: a tap on a view that is shown and enabled focuses it when it can take focus, then clicks it.
		public bool Tap ()
		{
			if (!IsShown || !Enabled)
				return false;
			if (FocusableInTouchMode)
				RequestFocus ();
			return PerformClick ();
		}

		public bool LongTap () => IsShown && Enabled && PerformLongClick ();

		internal ContextMenuOwner ContextMenuOwner { get; set; }
		public bool ShowContextMenu () => ShowContextMenu (this, null);
		internal bool ShowContextMenu (View target, IContextMenuContextMenuInfo info)
		{
			for (View v = this; v != null; v = v.Parent as View)
				if (v.ContextMenuOwner != null)
					return ContextMenu.Open (v.ContextMenuOwner, target, info);
			return false;
		}

		public bool IsFocused => RootView.Window?.Focus == this;
		public bool HasFocus => RootView.Window?.Focus is View f && (f == this || f.IsDescendantOf (this));
		bool IsDescendantOf (View ancestor) { for (var v = Parent as View; v != null; v = v.Parent as View) if (v == ancestor) return true; return false; }
		public bool RequestFocus ()
		{
			var w = RootView.Window;
			// The enabled state is not checked here, so a disabled view can take focus; Android
			// refuses focus to a disabled view.
			if (w == null || !(Focusable || FocusableInTouchMode) || !IsShown)
				return false;
			w.SetFocus (this);
			return true;
		}
		public void ClearFocus () { var w = RootView.Window; if (w?.Focus == this) w.SetFocus (null); }
		internal void OnFocusChanged (bool hasFocus) => FocusChange?.Invoke (this, new FocusChangeEventArgs (hasFocus));

		public View FindViewById (int id) => id == -1 ? null : FindViewTraversal (id);
		public T FindViewById<T> (int id) where T : View => (T)FindViewById (id);
		public View FindViewWithTag (Java.Lang.Object tag) => Descendants ().FirstOrDefault (v => Equals (v.Tag, tag));
		internal virtual View FindViewTraversal (int id) => Id == id ? this : null;
		// This view and every view under it, depth first.
		public IEnumerable<View> Descendants ()
		{
			yield return this;
			if (this is ViewGroup g)
				for (int i = 0; i < g.ChildCount; i++)
					foreach (var d in g.GetChildAt (i).Descendants ())
						yield return d;
		}

		public override string ToString () => GetType ().Name + (Id != -1 ? "#" + (Resources.NameOf ("Id", Id) ?? Id.ToString ()) : "");

		public class LongClickEventArgs : EventArgs
		{
			public LongClickEventArgs (bool handled) { Handled = handled; }
			public bool Handled { get; set; }
		}

		public class FocusChangeEventArgs : EventArgs
		{
			public FocusChangeEventArgs (bool hasFocus) { HasFocus = hasFocus; }
			public bool HasFocus { get; }
		}

		public static class MeasureSpec
		{
			public static int MakeMeasureSpec (int size, MeasureSpecMode mode) => (size & 0x3FFFFFFF) | (int)mode;
			public static MeasureSpecMode GetMode (int spec) => (MeasureSpecMode)(spec & unchecked((int)0xC0000000));
			public static int GetSize (int spec) => spec & 0x3FFFFFFF;
		}
	}

	public class ViewGroup : View, IViewParent
	{
		readonly List<View> children = new List<View> ();
		public ViewGroup (Context context) : base (context) { }
		public ViewGroup (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public ViewGroup (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }
		public ViewGroup (IntPtr handle, Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }

		internal virtual bool ShowsChild (View child) => true;
		public virtual int ChildCount => children.Count;
		public virtual View GetChildAt (int index) => index >= 0 && index < ChildCount ? children[index] : null;
		public int IndexOfChild (View child) => children.IndexOf (child);
		public void AddView (View child) => AddView (child, -1);
		public void AddView (View child, LayoutParams lp) { child.LayoutParameters = lp; AddView (child, -1); }
		public void AddView (View child, int index, LayoutParams lp) { child.LayoutParameters = lp; AddView (child, index); }
		public virtual void AddView (View child, int index)
		{
			if (child.Parent != null)
				throw new Java.Lang.IllegalStateException ("The specified child already has a parent. You must call removeView() on the child's parent first.");
			child.Parent = this;
			child.LayoutParameters ??= new MarginLayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);
			// An index past the end appends the child here, while Android throws
			// IndexOutOfBoundsException.
			if (index < 0 || index > children.Count) children.Add (child); else children.Insert (index, child);
		}
		public virtual void RemoveView (View view)
		{
			if (children.Remove (view)) {
				view.ClearFocus ();
				view.Parent = null;
			}
		}
		public void RemoveViewAt (int index) => RemoveView (children[index]);
		public virtual void RemoveAllViews () { foreach (var c in children.ToList ()) RemoveView (c); }
		internal override View FindViewTraversal (int id)
		{
			if (Id == id)
				return this;
			for (int i = 0; i < ChildCount; i++)
				if (GetChildAt (i).FindViewTraversal (id) is View found)
					return found;
			return null;
		}

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int FillParent = -1;
			public const int WrapContent = -2;
			public LayoutParams (int width, int height) { Width = width; Height = height; }
			public int Width { get; set; }
			public int Height { get; set; }
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams (int width, int height) : base (width, height) { }
			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
			public int RightMargin { get; set; }
			public int BottomMargin { get; set; }
			public void SetMargins (int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
		}
	}

	public class ViewPropertyAnimator : Java.Lang.Object
	{
		readonly View view;
		internal ViewPropertyAnimator (View view) { this.view = view; }
		// No frames run: each property takes its end value at once.
		public ViewPropertyAnimator TranslationY (float value) { view.TranslationY = value; return this; }
		public ViewPropertyAnimator TranslationX (float value) { view.TranslationX = value; return this; }
		public ViewPropertyAnimator Alpha (float value) { view.Alpha = value; return this; }
		public ViewPropertyAnimator SetDuration (long duration) => this;
		public ViewPropertyAnimator SetStartDelay (long delay) => this;
		public void Start () { }
	}

	public class ViewTreeObserver : Java.Lang.Object
	{
		readonly List<IOnGlobalLayoutListener> listeners = new List<IOnGlobalLayoutListener> ();
		public interface IOnGlobalLayoutListener { void OnGlobalLayout (); }
		public event EventHandler GlobalLayout;
		public void AddOnGlobalLayoutListener (IOnGlobalLayoutListener l) => listeners.Add (l);
		public void RemoveOnGlobalLayoutListener (IOnGlobalLayoutListener l) => listeners.Remove (l);
		public void RemoveGlobalOnLayoutListener (IOnGlobalLayoutListener l) => listeners.Remove (l);
		// A layout pass finished (the stand-in's passes: a window shown, the keyboard shown or hidden).
		public void DispatchOnGlobalLayout ()
		{
			foreach (var l in listeners.ToList ())
				l.OnGlobalLayout ();
			GlobalLayout?.Invoke (this, EventArgs.Empty);
		}
	}

	// The window of an activity or a dialog: its content view, the focused view and the soft input mode.
	public class Window : Java.Lang.Object
	{
		internal readonly IBinder Token = new Binder ();
		View content;
		public Window (Context context) { Context = context; }
		public Context Context { get; }
		public View DecorView => content;
		public View CurrentFocus => Focus;
		internal View Focus { get; private set; }
		public Drawable Background { get; private set; }
		public SoftInput SoftInputMode { get; private set; }
		public WindowManagerFlags Flags { get; private set; }
		public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams ();
		/// <summary>
		/// Always true, and the feature is ignored; Android throws if a feature is requested after
		/// content has been added.
		/// </summary>
		public bool RequestFeature (WindowFeatures featureId) => true;
		public void SetBackgroundDrawable (Drawable drawable) => Background = drawable;
		public void SetSoftInputMode (SoftInput mode) => SoftInputMode = mode;
		public void AddFlags (WindowManagerFlags flags) => Flags |= flags;
		public void ClearFlags (WindowManagerFlags flags) => Flags &= ~flags;
		/// <summary>
		/// Ignored here: Attributes keeps its width and height, while Android writes the new size
		/// into the window's layout parameters.
		/// </summary>
		public void SetLayout (int width, int height) { }

		internal void SetContent (View view)
		{
			if (content != null)
				content.Window = null;
			content = view;
			if (view != null)
				view.Window = this;
			Focus = null;
		}

		// Moves focus, telling the old and new views; the first focusable view takes it when the window shows.
		internal void SetFocus (View view)
		{
			var old = Focus;
			if (old == view)
				return;
			Focus = view;
			old?.OnFocusChanged (false);
			view?.OnFocusChanged (true);
		}

		internal void FocusFirst ()
		{
			if (Focus == null && content?.Descendants ().FirstOrDefault (v => v.FocusableInTouchMode && v.IsShown) is View v)
				SetFocus (v);
		}
	}

	public class WindowManagerLayoutParams : ViewGroup.LayoutParams
	{
		public WindowManagerLayoutParams () : base (MatchParent, MatchParent) { }
		public float DimAmount { get; set; }
		public GravityFlags Gravity { get; set; }
	}

	// An attribute set read off one element of a layout file.
	public class XmlAttributeSet : Java.Lang.Object, IAttributeSet
	{
		internal readonly XElement Element;
		internal XmlAttributeSet (XElement element) { Element = element; }
		public int AttributeCount => Element.Attributes ().Count ();
		// The value of the attribute of that local name, in any namespace (android:, app:, res-auto).
		public string GetAttributeValue (string name) => name == null ? null : Element.Attributes ().FirstOrDefault (a => a.Name.LocalName == name)?.Value;
		/// <summary>
		/// The namespace is ignored, so any attribute with that local name matches; Android matches
		/// the namespace too.
		/// </summary>
		public string GetAttributeValue (string ns, string name) => GetAttributeValue (name);
	}

	// Builds views from the app's layout files: a tag names a class (plain names in Android.Widget/Android.Views, else the full name, found without regard to case), made through its (Context, IAttributeSet) or (Context) constructor.
	public class LayoutInflater : Java.Lang.Object
	{
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type> (StringComparer.OrdinalIgnoreCase);
		public LayoutInflater (Context context) { Context = context; }
		public Context Context { get; }
		public static LayoutInflater From (Context context) => new LayoutInflater (context);

		public View Inflate (int resource, ViewGroup root) => Inflate (resource, root, root != null);

		/// <summary>
		/// When attachToRoot is false, root is not used here; Android still asks root to build
		/// layout parameters for the inflated view.
		/// </summary>
		public View Inflate (int resource, ViewGroup root, bool attachToRoot)
		{
			var name = Resources.NameOf ("Layout", resource) ?? throw new Resources.NotFoundException ("Layout resource ID #0x" + resource.ToString ("x"));
			var xml = Resources.Xml ("layout", name) ?? throw new Resources.NotFoundException ("Layout file Resources/layout/" + name + ".xml");
			var view = Create (xml);
			if (root != null && attachToRoot) {
				root.AddView (view);
				return root;
			}
			return view;
		}

		View Create (XElement e)
		{
			var type = TypeOf (e.Name.LocalName) ?? throw new InflateException ("Binary XML file: Error inflating class " + e.Name.LocalName);
			var attrs = new XmlAttributeSet (e);
			var ctor = type.GetConstructor (new[] { typeof (Context), typeof (IAttributeSet) });
			var view = (View)(ctor != null ? ctor.Invoke (new object[] { Context, attrs }) : Activator.CreateInstance (type, Context));
			view.SetContext (Context);
			Apply (view, attrs);
			foreach (var child in e.Elements ()) {
				if (!(view is ViewGroup group))
					throw new InflateException (e.Name.LocalName + " cannot hold child views");
				group.AddView (Create (child));
			}
			return view;
		}

		static Type TypeOf (string tag)
		{
			lock (types) {
				if (types.TryGetValue (tag, out var t))
					return t;
				var names = tag.Contains ('.') ? new[] { tag } : new[] { "Android.Widget." + tag, "Android.Views." + tag };
				t = names.Select (n => typeof (View).Assembly.GetType (n, false, true)).FirstOrDefault (x => x != null)
					?? AppDomain.CurrentDomain.GetAssemblies ().Where (a => !a.IsDynamic).Select (a => names.Select (n => a.GetType (n, false, true)).FirstOrDefault (x => x != null)).FirstOrDefault (x => x != null);
				if (t != null && typeof (View).IsAssignableFrom (t))
					types[tag] = t;
				else
					t = null;
				return t;
			}
		}

		internal static int IdAttribute (XElement e)
		{
			var value = e.Attributes ().FirstOrDefault (a => a.Name.LocalName == "id")?.Value;
			if (value == null)
				return -1;
			var name = value.Substring (value.IndexOf ('/') + 1);
			return value.StartsWith ("@android:") ? Android.Resource.Id.Of (name) : Resources.IdOf ("Id", name) is int id && id != 0 ? id : -1;
		}

		// A literal, or an @string/ or @android:string/ reference.
		internal static string Text (string value)
		{
			if (value == null || !value.StartsWith ("@") || !value.Contains ("string/"))
				return value;
			var id = Resources.IdOf ("String", value.Substring (value.IndexOf ('/') + 1));
			return id == 0 ? value : App.Application.Context.Resources.GetString (id);
		}

		static int Dimension (string value) => value == "match_parent" || value == "fill_parent" ? ViewGroup.LayoutParams.MatchParent : value == "wrap_content" || value == null ? ViewGroup.LayoutParams.WrapContent : (int)Resources.ParseDimension (value);

		static void Apply (View view, XmlAttributeSet a)
		{
			view.Id = IdAttribute (a.Element);
			// Every inflated view gets LinearLayout parameters whatever its parent, and
			// layout_margin attributes are not read; Android has the parent build its own
			// parameter type from all layout_ attributes.
			view.LayoutParameters = new Widget.LinearLayout.LayoutParams (Dimension (a.GetAttributeValue ("layout_width")), Dimension (a.GetAttributeValue ("layout_height")), float.TryParse (a.GetAttributeValue ("layout_weight"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var w) ? w : 0);
			switch (a.GetAttributeValue ("visibility")) {
			case "gone": view.Visibility = ViewStates.Gone; break;
			case "invisible": view.Visibility = ViewStates.Invisible; break;
			}
			if (a.GetAttributeValue ("enabled") == "false")
				view.Enabled = false;
			if (a.GetAttributeValue ("contentDescription") is string cd)
				view.ContentDescription = Text (cd);
			if (a.GetAttributeValue ("clickable") is string c)
				view.Clickable = c == "true";
			// One attribute sets both flags here; Android reads focusableInTouchMode as a separate
			// attribute.
			if (a.GetAttributeValue ("focusable") is string f)
				view.Focusable = view.FocusableInTouchMode = f == "true";
			if (view is Widget.TextView tv) {
				if (a.GetAttributeValue ("text") is string text)
					tv.Text = Text (text);
				if (a.GetAttributeValue ("hint") is string hint)
					tv.Hint = Text (hint);
				// Any value containing "Password", textVisiblePassword included, becomes a hidden
				// password, and every other value, number among them, becomes plain text; Android
				// keeps each class and variation.
				if (a.GetAttributeValue ("inputType") is string input)
					tv.InputType = input.Contains ("Password") ? Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword : Android.Text.InputTypes.ClassText;
			}
			if (view is Widget.CompoundButton cb && a.GetAttributeValue ("checked") == "true")
				cb.Checked = true;
			if (view is Widget.LinearLayout ll && a.GetAttributeValue ("orientation") == "vertical")
				ll.Orientation = Widget.Orientation.Vertical;
			if (view is Widget.GridView gv && int.TryParse (a.GetAttributeValue ("numColumns"), out var cols))
				gv.NumColumns = cols;
		}
	}

	public class InflateException : Exception
	{
		public InflateException (string message) : base (message) { }
	}

	public interface IMenu
	{
		IMenuItem Add (string title);
		IMenuItem Add (int groupId, int itemId, int order, string title);
		IMenuItem FindItem (int id);
		IMenuItem GetItem (int index);
		int Size ();
		bool HasVisibleItems { get; }
		void RemoveItem (int id);
		void Clear ();
	}

	public interface IContextMenu : IMenu
	{
		IContextMenu SetHeaderTitle (string title);
	}

	public interface IMenuItem
	{
		int ItemId { get; }
		int GroupId { get; }
		string Title { get; }
		Java.Lang.ICharSequence TitleFormatted { get; }
		bool IsVisible { get; }
		bool IsEnabled { get; }
		bool IsChecked { get; }
		View ActionView { get; }
		bool IsActionViewExpanded { get; }
		IMenuItem SetVisible (bool visible);
		IMenuItem SetEnabled (bool enabled);
		IMenuItem SetChecked (bool isChecked);
		IMenuItem SetTitle (string title);
		IMenuItem SetTitle (int title);
		IMenuItem SetIcon (int iconRes);
		IMenuItem SetActionView (View view);
		IMenuItem SetShowAsAction (ShowAsAction actionEnum);
		void SetShowAsAction (int actionEnum);
		bool ExpandActionView ();
		bool CollapseActionView ();
	}

	// A menu: the options menu an activity and its fragments fill, or a context menu.
	public class Menu : Java.Lang.Object, IContextMenu
	{
		internal readonly List<MenuItem> Items = new List<MenuItem> ();
		public string HeaderTitle { get; private set; }
		public IContextMenu SetHeaderTitle (string title) { HeaderTitle = title; return this; }
		public IMenuItem Add (string title) => Add (0, 0, Items.Count, title);
		/// <summary>
		/// The order argument is ignored and items stay in insertion order; Android sorts menu
		/// items by their order.
		/// </summary>
		public IMenuItem Add (int groupId, int itemId, int order, string title)
		{
			var item = new MenuItem (itemId, groupId, title);
			Items.Add (item);
			return item;
		}
		public IMenuItem FindItem (int id) => Items.FirstOrDefault (i => i.ItemId == id);
		public IMenuItem GetItem (int index) => Items[index];
		public int Size () => Items.Count;
		public bool HasVisibleItems => Items.Any (i => i.IsVisible);
		public IEnumerable<IMenuItem> VisibleItems => Items.Where (i => i.IsVisible);
		/// <summary>
		/// Every item with that id is removed here; Android removes only the first one it finds.
		/// </summary>
		public void RemoveItem (int id) => Items.RemoveAll (i => i.ItemId == id);
		public void Clear () => Items.Clear ();
	}

	public class MenuItem : Java.Lang.Object, IMenuItem
	{
		internal MenuItem (int id, int group, string title) { ItemId = id; GroupId = group; Title = title; }
		public int ItemId { get; }
		public int GroupId { get; }
		public string Title { get; private set; }
		public Java.Lang.ICharSequence TitleFormatted => new Java.Lang.String (Title);
		public bool IsVisible { get; private set; } = true;
		public bool IsEnabled { get; private set; } = true;
		public bool IsChecked { get; private set; }
		public int IconResource { get; private set; }
		public ShowAsAction ShowAsAction { get; private set; }
		public View ActionView { get; private set; }
		public bool IsActionViewExpanded { get; private set; }
		internal Support.V4.View.MenuItemCompat.IOnActionExpandListener ExpandListener { get; set; }
		public IMenuItem SetVisible (bool visible) { IsVisible = visible; return this; }
		public IMenuItem SetEnabled (bool enabled) { IsEnabled = enabled; return this; }
		public IMenuItem SetChecked (bool isChecked) { IsChecked = isChecked; return this; }
		public IMenuItem SetTitle (string title) { Title = title; return this; }
		public IMenuItem SetTitle (int title) { Title = App.Application.Context.GetString (title); return this; }
		public IMenuItem SetIcon (int iconRes) { IconResource = iconRes; return this; }
		public IMenuItem SetActionView (View view) { ActionView = view; return this; }
		public IMenuItem SetShowAsAction (ShowAsAction actionEnum) { ShowAsAction = actionEnum; return this; }
		public void SetShowAsAction (int actionEnum) => ShowAsAction = (ShowAsAction)actionEnum;

		// Shows the item's action view in place of the item, asking the expand listener first.
		public bool ExpandActionView ()
		{
			// Only an action view is required here; Android also requires the collapseActionView
			// show-as-action flag before it expands the item.
			if (ActionView == null || IsActionViewExpanded || ExpandListener?.OnMenuItemActionExpand (this) == false)
				return false;
			IsActionViewExpanded = true;
			return true;
		}

		public bool CollapseActionView ()
		{
			if (!IsActionViewExpanded || ExpandListener?.OnMenuItemActionCollapse (this) == false)
				return false;
			IsActionViewExpanded = false;
			return true;
		}
		public override string ToString () => Title;
	}

	// Reads menus from the app's Resources/menu/<name>.xml.
	public class MenuInflater : Java.Lang.Object
	{
		public MenuInflater (Context context) { }
		public void Inflate (int menuRes, IMenu menu)
		{
			var name = Resources.NameOf ("Menu", menuRes) ?? throw new Resources.NotFoundException ("Menu resource ID #0x" + menuRes.ToString ("x"));
			var xml = Resources.Xml ("menu", name) ?? throw new Resources.NotFoundException ("Menu file Resources/menu/" + name + ".xml");
			// Items nested in submenus are flattened into the top menu here, where Android builds
			// a submenu for them.
			foreach (var e in xml.Descendants ("item")) {
				string A (string n) => e.Attributes ().FirstOrDefault (a => a.Name.LocalName == n)?.Value;
				// The group id is always 0, and orderInCategory, icon and actionViewClass are not
				// read, unlike Android's MenuInflater.
				var item = (MenuItem)menu.Add (0, LayoutInflater.IdAttribute (e), 0, LayoutInflater.Text (A ("title")));
				item.SetVisible (A ("visible") != "false").SetEnabled (A ("enabled") != "false").SetChecked (A ("checked") == "true");
				if (A ("showAsAction") is string show)
					item.SetShowAsAction ((show.Contains ("always") ? ShowAsAction.Always : show.Contains ("ifRoom") ? ShowAsAction.IfRoom : ShowAsAction.Never) | (show.Contains ("collapseActionView") ? ShowAsAction.CollapseActionView : 0));
			}
		}
	}

	// Who built a context menu (an activity or fragment that registered the view) and hears its pick.
	internal interface ContextMenuOwner
	{
		void CreateContextMenu (IContextMenu menu, View view, IContextMenuContextMenuInfo info);
		bool ContextItemSelected (IMenuItem item);
		MenuInflater MenuInflater { get; }
	}

	// The floating context menu that is open (at most one); the device lists its items and picks one.
	public class ContextMenu : Menu
	{
		ContextMenuOwner owner;
		public static ContextMenu Current { get; private set; }
		public View TargetView { get; private set; }
		public IContextMenuContextMenuInfo MenuInfo { get; private set; }

		internal static bool Open (ContextMenuOwner owner, View target, IContextMenuContextMenuInfo info)
		{
			var menu = new ContextMenu { owner = owner, TargetView = target, MenuInfo = info };
			owner.CreateContextMenu (menu, target, info);
			if (!menu.HasVisibleItems)
				return false;
			Current = menu;
			return true;
		}

		// Closes the menu and hands the item to its owner.
		public bool Pick (IMenuItem item)
		{
			Dismiss ();
			return item.IsVisible && item.IsEnabled && owner.ContextItemSelected (item);
		}

		public void Dismiss () { if (Current == this) Current = null; }
	}
}

namespace Android.Views.InputMethods
{
	[Flags] public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }
	[Flags] public enum ShowFlags { Implicit = 1, Forced = 2 }
	public enum ImeAction { Unspecified = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6 }

	// The soft keyboard: shown or hidden.
	public class InputMethodManager : Java.Lang.Object
	{
		internal static readonly InputMethodManager Device = new InputMethodManager ();
		public bool IsKeyboardShown { get; private set; }
		public bool IsActive => IsKeyboardShown;
		/// <summary>
		/// Hides the keyboard whatever the token and flags; Android returns false when the token is
		/// not that of the window the keyboard serves.
		/// </summary>
		public bool HideSoftInputFromWindow (IBinder windowToken, HideSoftInputFlags flags)
		{
			bool was = IsKeyboardShown;
			IsKeyboardShown = false;
			return was;
		}
		public void ToggleSoftInput (ShowFlags showFlags, HideSoftInputFlags hideFlags) => IsKeyboardShown = !IsKeyboardShown;
	}
}

namespace Android
{
	// The framework's own resource ids (android.R).
	public static class Resource
	{
		public static class Id
		{
			public const int Home = 16908332;
			public const int Text1 = 16908308;
			public const int Text2 = 16908309;
			public const int Content = 16908290;
			public const int List = 16908298;
			public const int Message = 16908299;
			public const int Title = 16908310;
			public const int Custom = 16908331;
			public const int Button1 = 16908313;
			public const int Button2 = 16908314;
			public const int Button3 = 16908315;
			internal static int Of (string name)
			{
				var f = typeof (Id).GetFields ().FirstOrDefault (x => x.Name.Equals (name.Replace ("_", ""), StringComparison.OrdinalIgnoreCase));
				return f == null ? -1 : (int)f.GetRawConstantValue ();
			}
		}

		public static class Layout
		{
			public const int SimpleListItem1 = 17367043;
			public const int SimpleSpinnerItem = 17367048;
			public const int SimpleSpinnerDropDownItem = 17367049;
		}
	}
}
