// Stands in for the Android support libraries (v4 fragments, view pager, swipe refresh, notification and menu compat; v7 AppCompat, toolbar, search view; design tabs and snackbar): fragments follow their activity's lifecycle through the fragment manager.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.App
{
	using View = Android.Views.View;

	public class Fragment : Java.Lang.Object, ContextMenuOwner
	{
		internal enum State { Initializing, Created, ViewCreated, Started, Resumed }
		internal State FragmentState = State.Initializing;
		internal int ContainerId;
		internal bool Added, Removing;

		public Fragment () { }
		public Fragment (IntPtr handle, Runtime.JniHandleOwnership transfer) { }

		public FragmentActivity Activity { get; internal set; }
		public Context Context => Activity;
		public Bundle Arguments { get; set; }
		public FragmentManager FragmentManager { get; internal set; }
		public string Tag { get; internal set; }
		public int Id => ContainerId;
		public View View { get; internal set; }
		public bool HasOptionsMenu { get; set; }
		public bool MenuVisibility { get; private set; } = true;
		public virtual void SetMenuVisibility (bool menuVisible) { if (MenuVisibility != menuVisible && HasOptionsMenu) Activity?.InvalidateOptionsMenu (); MenuVisibility = menuVisible; }
		public virtual bool UserVisibleHint { get; set; } = true;
		public bool RetainInstance { get; set; }
		public bool IsHidden { get; internal set; }
		public bool IsAdded => Activity != null && Added;
		/// <summary>
		/// Always false in this stub, which has no detach. In Android it is true after a detach
		/// transaction.
		/// </summary>
		public bool IsDetached => false;
		public bool IsRemoving => Removing;
		public bool IsResumed => FragmentState == State.Resumed;
		public bool IsVisible => IsAdded && !IsHidden && View != null && View.IsAttachedToWindow && View.Visibility == ViewStates.Visible;
		public Resources Resources => (Activity ?? throw new Java.Lang.IllegalStateException ("Fragment " + GetType ().Name + " not attached to Activity")).Resources;
		public string GetString (int resId) => Resources.GetString (resId);
		public string GetString (int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString (resId, formatArgs);
		public LayoutInflater LayoutInflater => new LayoutInflater (Activity);
		public MenuInflater MenuInflater => Activity?.MenuInflater;

		public virtual void OnAttach (Context context) { }
		public virtual void OnCreate (Bundle savedInstanceState) { }
		public virtual View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
		public virtual void OnViewCreated (View view, Bundle savedInstanceState) { }
		public virtual void OnActivityCreated (Bundle savedInstanceState) { }
		public virtual void OnStart () { }
		public virtual void OnResume () { }
		public virtual void OnPause () { }
		public virtual void OnStop () { }
		public virtual void OnDestroyView () { }
		public virtual void OnDestroy () { }
		public virtual void OnDetach () { }
		public virtual void OnHiddenChanged (bool hidden) { }
		public virtual void OnSaveInstanceState (Bundle outState) { }
		public virtual void OnCreateOptionsMenu (IMenu menu, MenuInflater inflater) { }
		public virtual void OnPrepareOptionsMenu (IMenu menu) { }
		public virtual bool OnOptionsItemSelected (IMenuItem item) => false;
		public virtual void OnCreateContextMenu (IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo) { }
		public virtual bool OnContextItemSelected (IMenuItem item) => false;
		public virtual void OnActivityResult (int requestCode, Result resultCode, Intent data) { }

		public void StartActivity (Intent intent) => (Activity ?? throw new Java.Lang.IllegalStateException ("Fragment " + GetType ().Name + " not attached to Activity")).StartActivity (intent);
		public void StartActivityForResult (Intent intent, int requestCode) => ActivityStack.Start (Activity, intent, (Activity, this, requestCode));
		public void RegisterForContextMenu (View view) => view.ContextMenuOwner = this;
		public void UnregisterForContextMenu (View view) => view.ContextMenuOwner = null;
		void ContextMenuOwner.CreateContextMenu (IContextMenu menu, View view, IContextMenuContextMenuInfo info) => OnCreateContextMenu (menu, view, info);
		bool ContextMenuOwner.ContextItemSelected (IMenuItem item) => OnContextItemSelected (item);

		internal virtual View PerformCreateView (LayoutInflater inflater, ViewGroup container) => OnCreateView (inflater, container, null);
		internal virtual void PerformStart () => OnStart ();
		internal virtual void PerformStop () => OnStop ();
		internal virtual void PerformDestroyView () => OnDestroyView ();
		public override string ToString () => GetType ().Name + (Tag != null ? "{" + Tag + "}" : "");
	}

	// Adds, replaces and removes an activity's fragments and moves each through the lifecycle as far as its activity has gone. Commits run on the UI thread's next turn (or when the activity starts).
	public class FragmentManager : Java.Lang.Object
	{
		readonly FragmentActivity host;
		readonly List<Fragment> added = new List<Fragment> ();
		readonly List<FragmentTransaction> pending = new List<FragmentTransaction> ();
		internal Fragment.State HostState = Fragment.State.Initializing;

		internal FragmentManager (FragmentActivity host) { this.host = host; }
		public IList<Fragment> Fragments => added.ToList ();
		public FragmentTransaction BeginTransaction () => new FragmentTransaction (this);
		public Fragment FindFragmentByTag (string tag) => added.LastOrDefault (f => f.Tag == tag);

		internal void Enqueue (FragmentTransaction t)
		{
			lock (pending)
				pending.Add (t);
			Looper.MainLooper.Enqueue (() => ExecutePendingTransactions ());
		}

		public bool ExecutePendingTransactions ()
		{
			if (HostState == Fragment.State.Initializing && !host.IsFinishing)
				return false;
			bool any = false;
			while (true) {
				FragmentTransaction t;
				lock (pending) {
					if (pending.Count == 0)
						return any;
					t = pending[0];
					pending.RemoveAt (0);
				}
				any = true;
				Run (t);
			}
		}

		void Run (FragmentTransaction t)
		{
			foreach (var (kind, container, fragment, tag) in t.Ops)
				if (kind == FragmentTransaction.Op.Add)
					Add (fragment, container, tag);
				else
					Remove (fragment);
		}

		void Add (Fragment f, int container, string tag)
		{
			// Adding a fragment that is already added is silently ignored here, unlike Android,
			// which throws IllegalStateException.
			if (added.Contains (f))
				return;
			f.ContainerId = container;
			f.Tag = tag ?? f.Tag;
			f.FragmentManager = this;
			f.Activity = host;
			f.Added = true;
			f.Removing = false;
			added.Add (f);
			MoveTo (f, HostState);
		}

		void Remove (Fragment f)
		{
			if (!added.Remove (f))
				return;
			f.Removing = true;
			MoveTo (f, Fragment.State.Initializing);
			f.Added = false;
			f.Activity = null;
		}

		internal void DispatchState (Fragment.State state)
		{
			HostState = state;
			foreach (var f in added.ToList ())
				MoveTo (f, state);
		}

		internal void MoveTo (Fragment f, Fragment.State target)
		{
			while (f.FragmentState < target) {
				switch (f.FragmentState) {
				case Fragment.State.Initializing:
					f.OnAttach (host);
					f.OnCreate (null);
					break;
				case Fragment.State.Created:
					var container = f.ContainerId != 0 ? host.FindViewById (f.ContainerId) as ViewGroup : null;
					if (f.ContainerId != 0 && container == null)
						throw new Java.Lang.IllegalArgumentException ("No view found for id 0x" + f.ContainerId.ToString ("x") + " for fragment " + f);
					var view = f.PerformCreateView (new LayoutInflater (host), container);
					f.View = view;
					if (view != null) {
						if (container != null)
							container.AddView (view);
						f.OnViewCreated (view, null);
					}
					f.OnActivityCreated (null);
					break;
				case Fragment.State.ViewCreated: f.PerformStart (); break;
				case Fragment.State.Started: f.OnResume (); break;
				}
				f.FragmentState++;
			}
			while (f.FragmentState > target) {
				switch (f.FragmentState) {
				case Fragment.State.Resumed: f.OnPause (); break;
				case Fragment.State.Started: f.PerformStop (); break;
				case Fragment.State.ViewCreated:
					f.PerformDestroyView ();
					if (f.View?.Parent is ViewGroup parent)
						parent.RemoveView (f.View);
					f.View = null;
					break;
				case Fragment.State.Created:
					f.OnDestroy ();
					f.OnDetach ();
					break;
				}
				f.FragmentState--;
			}
		}

		// Fragments whose options menus join the activity's: added, shown, with HasOptionsMenu and menu visibility on.
		internal IEnumerable<Fragment> MenuFragments => added.Where (f => f.HasOptionsMenu && f.MenuVisibility && !f.IsHidden && f.FragmentState >= Fragment.State.Created).ToList ();
	}

	public class FragmentTransaction : Java.Lang.Object
	{
		internal enum Op { Add, Remove }
		readonly FragmentManager manager;
		bool committed;
		internal readonly List<(Op kind, int container, Fragment fragment, string tag)> Ops = new List<(Op, int, Fragment, string)> ();
		internal FragmentTransaction (FragmentManager manager) { this.manager = manager; }

		FragmentTransaction Do (Op op, int container, Fragment fragment, string tag) { Ops.Add ((op, container, fragment, tag)); return this; }
		public FragmentTransaction Add (int containerViewId, Fragment fragment) => Do (Op.Add, containerViewId, fragment, null);
		public FragmentTransaction Add (int containerViewId, Fragment fragment, string tag) => Do (Op.Add, containerViewId, fragment, tag);
		public FragmentTransaction Add (Fragment fragment, string tag) => Do (Op.Add, 0, fragment, tag);
		public FragmentTransaction Remove (Fragment fragment) => Do (Op.Remove, 0, fragment, null);

		public int Commit ()
		{
			if (committed)
				throw new Java.Lang.IllegalStateException ("commit already called");
			committed = true;
			manager.Enqueue (this);
			// Always returns 0, where Android returns the back stack entry id, or -1 when the
			// transaction was not put on the back stack.
			return 0;
		}
		public int CommitAllowingStateLoss () => Commit ();
		/// <summary>
		/// Runs every pending transaction, not only this one, and runs none of them while
		/// ExecutePendingTransactions still returns early. Android's commitNow runs just this
		/// transaction synchronously.
		/// </summary>
		public void CommitNow () { Commit (); manager.ExecutePendingTransactions (); }
	}

	public class FragmentActivity : Android.App.Activity
	{
		FragmentManager manager;
		public FragmentActivity () { }
		public FragmentActivity (IntPtr handle, Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }
		public FragmentManager SupportFragmentManager => manager ??= new FragmentManager (this);

		internal override IEnumerable<Fragment> MenuFragments => SupportFragmentManager.MenuFragments;
		internal override void PerformCreate (Bundle state) { SupportFragmentManager.HostState = Fragment.State.Created; base.PerformCreate (state); SupportFragmentManager.DispatchState (Fragment.State.Created); }
		internal override void PerformStart ()
		{
			SupportFragmentManager.ExecutePendingTransactions ();
			SupportFragmentManager.DispatchState (Fragment.State.ViewCreated);
			base.PerformStart ();
			SupportFragmentManager.DispatchState (Fragment.State.Started);
		}
		internal override void PerformResume ()
		{
			base.PerformResume ();
			SupportFragmentManager.ExecutePendingTransactions ();
			SupportFragmentManager.DispatchState (Fragment.State.Resumed);
		}
		internal override void PerformPause () { SupportFragmentManager.DispatchState (Fragment.State.Started); base.PerformPause (); }
		internal override void PerformStop () { SupportFragmentManager.DispatchState (Fragment.State.ViewCreated); base.PerformStop (); }
		internal override void PerformDestroy () { SupportFragmentManager.DispatchState (Fragment.State.Initializing); base.PerformDestroy (); }
		internal override void DispatchActivityResult (Fragment fragment, int requestCode, Result code, Intent data)
		{
			if (fragment != null)
				fragment.OnActivityResult (requestCode, code, data);
			else
				base.DispatchActivityResult (null, requestCode, code, data);
		}
	}

	public class DialogFragment : Fragment, IDialogInterfaceOnDismissListener, IDialogInterfaceOnCancelListener
	{
		public const int StyleNormal = 0;
		public const int StyleNoTitle = 1;
		public const int StyleNoFrame = 2;
		public const int StyleNoInput = 3;
		bool dismissed;
		bool cancelable = true;

		public DialogFragment () { }
		public DialogFragment (IntPtr handle, Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }

		public Dialog Dialog { get; private set; }
		public bool ShowsDialog { get; set; } = true;
		public int Style { get; private set; }
		public int Theme { get; private set; }
		public bool Cancelable { get => cancelable; set { cancelable = value; Dialog?.SetCancelable (value); } }
		public void SetStyle (int style, int theme) { Style = style; Theme = theme; }
		public virtual Dialog OnCreateDialog (Bundle savedInstanceState) => new Dialog (Activity, Theme);

		public void Show (FragmentManager manager, string tag)
		{
			dismissed = false;
			manager.BeginTransaction ().Add (this, tag).Commit ();
		}
		public int Show (FragmentTransaction transaction, string tag)
		{
			dismissed = false;
			return transaction.Add (this, tag).Commit ();
		}

		// Closes the dialog and removes the fragment.
		public virtual void Dismiss ()
		{
			if (dismissed)
				return;
			dismissed = true;
			Dialog?.Dismiss ();
			if (FragmentManager != null && Added)
				FragmentManager.BeginTransaction ().Remove (this).CommitAllowingStateLoss ();
		}
		public void DismissAllowingStateLoss () => Dismiss ();
		public virtual void OnDismiss (IDialogInterface dialog) => Dismiss ();
		public virtual void OnCancel (IDialogInterface dialog) { }

		internal override View PerformCreateView (LayoutInflater inflater, ViewGroup container)
		{
			if (!ShowsDialog)
				return base.PerformCreateView (inflater, container);
			Dialog = OnCreateDialog (null);
			Dialog.SetCancelable (cancelable);
			if (Dialog.Title == null && Style != StyleNoTitle && Style != StyleNoFrame)
				Dialog.SetTitle (null as string);
			var view = OnCreateView (inflater, null, null);
			if (view != null)
				Dialog.SetContentView (view);
			Dialog.DismissListener = this;
			Dialog.CancelListener = this;
			return null;
		}
		internal override void PerformStart () { base.PerformStart (); if (!dismissed) Dialog?.Show (); }
		internal override void PerformStop () { Dialog?.Hide (); base.PerformStop (); }
		internal override void PerformDestroyView ()
		{
			base.PerformDestroyView ();
			if (Dialog != null) {
				Dialog.DismissListener = null;
				dismissed = true;
				Dialog.Dismiss ();
				Dialog = null;
			}
		}
	}

	public abstract class FragmentPagerAdapter : V4.View.PagerAdapter
	{
		readonly FragmentManager manager;
		FragmentTransaction current;
		Fragment primary;
		protected FragmentPagerAdapter (FragmentManager fm) { manager = fm; }
		public abstract Fragment GetItem (int position);
		public virtual long GetItemId (int position) => position;

		// The page's fragment, found again by its tag or made by GetItem and added into the pager.
		public override Java.Lang.Object InstantiateItem (ViewGroup container, int position)
		{
			current ??= manager.BeginTransaction ();
			var name = "android:switcher:" + container.Id + ":" + GetItemId (position);
			var fragment = manager.FindFragmentByTag (name);
			if (fragment == null) {
				fragment = GetItem (position);
				current.Add (container.Id, fragment, name);
			}
			if (fragment != primary) {
				fragment.SetMenuVisibility (false);
				fragment.UserVisibleHint = false;
			}
			return fragment;
		}

		public override void DestroyItem (ViewGroup container, int position, Java.Lang.Object item)
		{
			current ??= manager.BeginTransaction ();
			// Removes the page's fragment from the manager, so FindFragmentByTag cannot find it
			// again and GetItem makes a new one. Android's FragmentPagerAdapter detaches it
			// instead, keeping the instance and its tag.
			current.Remove ((Fragment)item);
		}

		public override void SetPrimaryItem (ViewGroup container, int position, Java.Lang.Object item)
		{
			var fragment = item as Fragment;
			if (fragment == primary)
				return;
			if (primary != null) {
				primary.SetMenuVisibility (false);
				primary.UserVisibleHint = false;
			}
			if (fragment != null) {
				fragment.SetMenuVisibility (true);
				fragment.UserVisibleHint = true;
			}
			primary = fragment;
		}

		public override void FinishUpdate (ViewGroup container)
		{
			if (current == null)
				return;
			current.CommitNow ();
			current = null;
		}

		public override bool IsViewFromObject (Views.View view, Java.Lang.Object item) => ((Fragment)item).View == view;
	}

	public class NotificationCompat
	{
		public const int PriorityHigh = 1;
		public const int PriorityMax = 2;
		public const int PriorityDefault = 0;
		public const int DefaultAll = -1;
		public const int DefaultSound = 1;
		public const int DefaultVibrate = 2;
		public const int DefaultLights = 4;

		public abstract class Style : Java.Lang.Object { internal abstract void Apply (Notification n); }

		public class InboxStyle : Style
		{
			readonly List<string> lines = new List<string> ();
			public InboxStyle AddLine (Java.Lang.ICharSequence cs) { lines.Add (cs?.ToString ()); return this; }
			public InboxStyle AddLine (string cs) { lines.Add (cs); return this; }
			/// <summary>
			/// The title is ignored in this stub. Android shows it as the expanded notification's
			/// title.
			/// </summary>
			public InboxStyle SetBigContentTitle (string title) => this;
			internal override void Apply (Notification n) => n.Lines.AddRange (lines);
		}

		public class Builder : Java.Lang.Object
		{
			readonly Notification n = new Notification ();
			Style style;
			public Builder (Context context) { n.When = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds (); }
			public Builder SetContentTitle (string title) { n.ContentTitle = title; return this; }
			public Builder SetContentText (string text) { n.ContentText = text; return this; }
			public Builder SetContentTitle (Java.Lang.ICharSequence title) => SetContentTitle (title?.ToString ());
			public Builder SetContentText (Java.Lang.ICharSequence text) => SetContentText (text?.ToString ());
			public Builder SetTicker (string text) { n.TickerText = text; return this; }
			public Builder SetSmallIcon (int icon) { n.SmallIcon = icon; return this; }
			public Builder SetLargeIcon (Graphics.Bitmap icon) { n.LargeIcon = icon; return this; }
			public Builder SetContentIntent (PendingIntent intent) { n.ContentIntent = intent; return this; }
			public Builder SetDeleteIntent (PendingIntent intent) { n.DeleteIntent = intent; return this; }
			public Builder AddAction (int icon, string title, PendingIntent intent) { n.Actions.Add ((icon, title, intent)); return this; }
			public Builder SetAutoCancel (bool autoCancel) { n.Flags = autoCancel ? n.Flags | NotificationFlags.AutoCancel : n.Flags & ~NotificationFlags.AutoCancel; return this; }
			public Builder SetDefaults (int defaults) { n.Defaults = (NotificationDefaults)defaults; return this; }
			public Builder SetPriority (int priority) { n.Priority = priority; return this; }
			public Builder SetWhen (long when) { n.When = when; return this; }
			public Builder SetSound (Net.Uri sound) { n.Sound = sound; return this; }
			public Builder SetStyle (Style style) { this.style = style; return this; }
			public Notification Build () { style?.Apply (n); return n; }
		}
	}
}

namespace Android.Support.V4.Content.Res
{
	public static class ResourcesCompat
	{
		/// <summary>
		/// The theme is ignored here. Android resolves the drawable's themed attributes against it.
		/// </summary>
		public static Graphics.Drawables.Drawable GetDrawable (Resources res, int id, Resources.Theme theme) => res.GetDrawable (id);
	}
}

namespace Android.Support.V4.View
{
	public abstract class PagerAdapter : Java.Lang.Object
	{
		internal event EventHandler Changed;
		public abstract int Count { get; }
		public virtual Java.Lang.ICharSequence GetPageTitleFormatted (int position) => null;
		public string GetPageTitle (int position) => GetPageTitleFormatted (position)?.ToString ();
		public virtual Java.Lang.Object InstantiateItem (ViewGroup container, int position) => throw new NotSupportedException ("Required method instantiateItem was not overridden");
		public virtual void DestroyItem (ViewGroup container, int position, Java.Lang.Object item) => throw new NotSupportedException ("Required method destroyItem was not overridden");
		public virtual void SetPrimaryItem (ViewGroup container, int position, Java.Lang.Object item) { }
		public virtual void StartUpdate (ViewGroup container) { }
		public virtual void FinishUpdate (ViewGroup container) { }
		public abstract bool IsViewFromObject (Views.View view, Java.Lang.Object item);
		public void NotifyDataSetChanged () => Changed?.Invoke (this, EventArgs.Empty);
	}

	// Pages of an adapter: the current one and OffscreenPageLimit on each side are made (on the UI thread's next turn after a change); only the current page is shown.
	public class ViewPager : ViewGroup
	{
		PagerAdapter adapter;
		int current, limit = 1;
		bool pending;
		readonly Dictionary<int, Java.Lang.Object> items = new Dictionary<int, Java.Lang.Object> ();

		public ViewPager (Context context) : base (context) { }
		public ViewPager (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public event EventHandler<PageSelectedEventArgs> PageSelected;
		/// <summary>
		/// Never raised in this stub, which has no dragging or scroll animation.
		/// </summary>
		public event EventHandler<PageScrollStateChangedEventArgs> PageScrollStateChanged;

		public PagerAdapter Adapter {
			get => adapter;
			set {
				if (adapter != null)
					foreach (var kv in items.ToList ()) adapter.DestroyItem (this, kv.Key, kv.Value);
				items.Clear ();
				adapter = value;
				current = 0;
				if (adapter != null)
					adapter.Changed += (s, e) => Schedule ();
				Schedule ();
			}
		}

		public int OffscreenPageLimit { get => limit; set { limit = Math.Max (1, value); Schedule (); } }
		public int CurrentItem { get => current; set => SetCurrentItem (value, true); }

		/// <summary>
		/// smoothScroll is ignored: the page changes at once, with no scroll state events.
		/// </summary>
		public void SetCurrentItem (int item, bool smoothScroll)
		{
			if (adapter == null || adapter.Count == 0)
				return;
			item = Math.Clamp (item, 0, adapter.Count - 1);
			bool changed = item != current;
			current = item;
			if (changed) {
				Populate ();
				PageSelected?.Invoke (this, new PageSelectedEventArgs (item));
			}
		}

		void Schedule ()
		{
			if (pending)
				return;
			pending = true;
			Looper.MainLooper.Enqueue (Populate);
		}

		// Makes the pages in range, drops the others, and marks the current one primary.
		public void Populate ()
		{
			pending = false;
			if (adapter == null)
				return;
			adapter.StartUpdate (this);
			int count = adapter.Count;
			foreach (var kv in items.Where (kv => kv.Key >= count || Math.Abs (kv.Key - current) > limit).ToList ()) {
				adapter.DestroyItem (this, kv.Key, kv.Value);
				items.Remove (kv.Key);
			}
			for (int i = Math.Max (0, current - limit); i <= Math.Min (count - 1, current + limit); i++)
				if (!items.ContainsKey (i))
					items[i] = adapter.InstantiateItem (this, i);
			if (items.TryGetValue (current, out var primary))
				adapter.SetPrimaryItem (this, current, primary);
			adapter.FinishUpdate (this);
		}

		// The view of the page showing.
		public Views.View CurrentPageView => adapter != null && items.TryGetValue (current, out var item) ? Enumerable.Range (0, ChildCount).Select (GetChildAt).FirstOrDefault (v => adapter.IsViewFromObject (v, item)) : null;
		/// <summary>
		/// Only the current page counts as shown, while Android lays out the neighbouring pages
		/// beside it off screen.
		/// </summary>
		internal override bool ShowsChild (Views.View child) => child == CurrentPageView;

		public class PageSelectedEventArgs : EventArgs
		{
			public PageSelectedEventArgs (int position) { Position = position; }
			public int Position { get; }
		}

		public class PageScrollStateChangedEventArgs : EventArgs
		{
			public PageScrollStateChangedEventArgs (int state) { State = state; }
			public int State { get; }
		}
	}

	public static class MenuItemCompat
	{
		public const int ShowAsActionNever = 0;
		public const int ShowAsActionIfRoom = 1;
		public const int ShowAsActionAlways = 2;
		public const int ShowAsActionWithText = 4;
		public const int ShowAsActionCollapseActionView = 8;

		public interface IOnActionExpandListener
		{
			bool OnMenuItemActionCollapse (IMenuItem item);
			bool OnMenuItemActionExpand (IMenuItem item);
		}

		public static void SetShowAsAction (IMenuItem item, int actionEnum) => item.SetShowAsAction (actionEnum);
		public static IMenuItem SetActionView (IMenuItem item, Views.View view) => item.SetActionView (view);
		public static Views.View GetActionView (IMenuItem item) => item.ActionView;
		public static IMenuItem SetOnActionExpandListener (IMenuItem item, IOnActionExpandListener listener) { if (item is MenuItem m) m.ExpandListener = listener; return item; }
		public static bool ExpandActionView (IMenuItem item) => item.ExpandActionView ();
		public static bool CollapseActionView (IMenuItem item) => item.CollapseActionView ();
		public static bool IsActionViewExpanded (IMenuItem item) => item.IsActionViewExpanded;
	}
}

namespace Android.Support.V4.Widget
{
	// Pull to refresh: Swipe() starts a refresh as the gesture does (when enabled and not already refreshing).
	public class SwipeRefreshLayout : ViewGroup
	{
		IOnRefreshListener listener;
		public SwipeRefreshLayout (Context context) : base (context) { }
		public SwipeRefreshLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public bool Refreshing { get; set; }
		public event EventHandler Refresh;
		public interface IOnRefreshListener { void OnRefresh (); }
		public void SetOnRefreshListener (IOnRefreshListener listener) => this.listener = listener;
		/// <summary>
		/// Both color setters do nothing in this stub.
		/// </summary>
		public void SetColorSchemeResources (params int[] colorResIds) { }
		public void SetColorSchemeColors (params int[] colors) { }
		public bool Swipe ()
		{
			if (!Enabled || Refreshing)
				return false;
			Refreshing = true;
			listener?.OnRefresh ();
			Refresh?.Invoke (this, EventArgs.Empty);
			return true;
		}
	}
}

namespace Android.Support.V7.App
{
	// The action bar: its title and Up state, shown in the activity's toolbar when one is set.
	public class ActionBar : Java.Lang.Object
	{
		string title;
		internal Widget.Toolbar Toolbar;
		public string Title { get => Toolbar?.Title ?? title; set { title = value; if (Toolbar != null) Toolbar.Title = value; } }
		public bool DisplayHomeAsUp { get; private set; }
		public bool DisplayShowTitle { get; private set; } = true;
		public bool IsShowing { get; private set; } = true;
		public void SetTitle (int resId) => Title = Android.App.Application.Context.GetString (resId);
		public void SetTitle (string text) => Title = text;
		public void SetDisplayHomeAsUpEnabled (bool showHomeAsUp) => DisplayHomeAsUp = showHomeAsUp;
		/// <summary>
		/// The home button, show home, icon and Up indicator setters store nothing in this stub.
		/// </summary>
		public void SetHomeButtonEnabled (bool enabled) { }
		public void SetDisplayShowTitleEnabled (bool showTitle) => DisplayShowTitle = showTitle;
		public void SetDisplayShowHomeEnabled (bool showHome) { }
		public void SetIcon (int resId) { }
		public void SetHomeAsUpIndicator (int resId) { }
		public void Show () => IsShowing = true;
		public void Hide () => IsShowing = false;
	}

	public class AppCompatActivity : V4.App.FragmentActivity
	{
		ActionBar actionBar;
		public AppCompatActivity () { }
		public AppCompatActivity (IntPtr handle, Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }
		// Starts titled with the activity's label.
		public ActionBar SupportActionBar => actionBar ??= new ActionBar { Title = Label };
		public void SetSupportActionBar (Widget.Toolbar toolbar)
		{
			var title = SupportActionBar.Title;
			SupportActionBar.Toolbar = toolbar;
			if (toolbar != null)
				toolbar.Title ??= title;
		}

		string Label {
			get {
				var label = System.Reflection.CustomAttributeExtensions.GetCustomAttribute<ActivityAttribute> (GetType ())?.Label;
				try { return LayoutInflater.Text (label); } catch (Resources.NotFoundException) { return label; }
			}
		}
	}
}

namespace Android.Support.V7.Widget
{
	public class Toolbar : ViewGroup
	{
		public Toolbar (Context context) : base (context) { }
		public Toolbar (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public string Title { get; set; }
	}

	// A search field: its children carry the app's ids search_button, search_mag_icon, search_src_text and search_close_btn; typing into the text raises QueryTextChange, its action key QueryTextSubmit.
	public class SearchView : LinearLayout
	{
		readonly EditText text;
		public SearchView (Context context) : this (context, null) { }
		public SearchView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			ImageView Icon (string name) => new ImageView (context) { Id = IdNamed (name) };
			AddView (Icon ("search_button"));
			AddView (Icon ("search_mag_icon"));
			AddView (text = new EditText (context) { Id = IdNamed ("search_src_text") });
			AddView (Icon ("search_close_btn"));
			text.TextChanged += (s, e) => {
				var args = new QueryTextChangeEventArgs (false, text.Text);
				QueryTextChange?.Invoke (this, args);
			};
			text.EditorAction += (s, e) => {
				var args = new QueryTextSubmitEventArgs (false, text.Text);
				QueryTextSubmit?.Invoke (this, args);
				e.Handled = args.Handled;
			};
		}
		static int IdNamed (string name) => Resources.IdOf ("Id", name) is int id && id != 0 ? id : -1;

		public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;
		public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;
		public string Query => text.Text;
		public string QueryHint { get => text.Hint; set => text.Hint = value; }
		/// <summary>
		/// Only stored in this stub. In Android, changing it collapses or expands the field.
		/// </summary>
		public bool Iconified { get; set; }
		public void SetIconifiedByDefault (bool iconified) => Iconified = iconified;
		public void SetQuery (string query, bool submit)
		{
			text.Text = query;
			if (submit)
				QueryTextSubmit?.Invoke (this, new QueryTextSubmitEventArgs (false, query));
		}

		public class QueryTextChangeEventArgs : EventArgs
		{
			public QueryTextChangeEventArgs (bool handled, string newText) { Handled = handled; NewText = newText; }
			public bool Handled { get; set; }
			public string NewText { get; }
		}

		public class QueryTextSubmitEventArgs : EventArgs
		{
			public QueryTextSubmitEventArgs (bool handled, string query) { Handled = handled; Query = query; }
			public bool Handled { get; set; }
			public string Query { get; }
		}
	}
}

namespace Android.Support.Design.Widget
{
	// Tabs, set up from a view pager's pages: selecting a tab turns the pager, turning the pager selects the tab.
	public class TabLayout : ViewGroup
	{
		readonly List<Tab> tabs = new List<Tab> ();
		V4.View.ViewPager pager;
		public TabLayout (Context context) : base (context) { }
		public TabLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public event EventHandler<TabSelectedEventArgs> TabSelected;
		public event EventHandler<TabUnselectedEventArgs> TabUnselected;
		public event EventHandler<TabReselectedEventArgs> TabReselected;
		public int TabCount => tabs.Count;
		public IReadOnlyList<Tab> Tabs => tabs;
		public Tab GetTabAt (int index) => index >= 0 && index < tabs.Count ? tabs[index] : null;
		public int SelectedTabPosition { get; private set; } = -1;
		Tab NewTab () => new Tab (this);
		/// <summary>
		/// The first tab added becomes selected without raising TabSelected, unlike Android, where
		/// adding the first tab selects it and tells the selected listeners.
		/// </summary>
		void AddTab (Tab tab) { tab.Position = tabs.Count; tabs.Add (tab); if (SelectedTabPosition < 0) SelectedTabPosition = 0; }
		void RemoveAllTabs () { tabs.Clear (); SelectedTabPosition = -1; }

		public void SetupWithViewPager (V4.View.ViewPager viewPager)
		{
			pager = viewPager;
			RemoveAllTabs ();
			var adapter = viewPager?.Adapter;
			// Tabs are made once from the adapter's pages, and later adapter changes do not update
			// them. In Android, setupWithViewPager watches the adapter and rebuilds the tabs.
			for (int i = 0; i < (adapter?.Count ?? 0); i++)
				AddTab (NewTab ().SetText (adapter.GetPageTitle (i)));
			if (viewPager != null) {
				SelectedTabPosition = tabs.Count > 0 ? viewPager.CurrentItem : -1;
				viewPager.PageSelected += (s, e) => Select (tabs[e.Position], false);
			}
		}

		internal void Select (Tab tab, bool fromUser)
		{
			var old = GetTabAt (SelectedTabPosition);
			if (old == tab) {
				TabReselected?.Invoke (this, new TabReselectedEventArgs (tab));
				return;
			}
			SelectedTabPosition = tab.Position;
			if (old != null)
				TabUnselected?.Invoke (this, new TabUnselectedEventArgs (old));
			if (fromUser && pager != null)
				pager.CurrentItem = tab.Position;
			TabSelected?.Invoke (this, new TabSelectedEventArgs (tab));
		}

		public class Tab : Java.Lang.Object
		{
			readonly TabLayout parent;
			internal Tab (TabLayout parent) { this.parent = parent; }
			public int Position { get; internal set; }
			public string Text { get; private set; }
			public int Icon { get; private set; }
			public bool IsSelected => parent.SelectedTabPosition == Position;
			public Tab SetText (string text) { Text = text; return this; }
			public Tab SetText (int resId) { Text = parent.Context.GetString (resId); return this; }
			public Tab SetIcon (int resId) { Icon = resId; return this; }
			// A tap on the tab.
			public void Select () => parent.Select (this, true);
		}

		public class TabSelectedEventArgs : EventArgs
		{
			public TabSelectedEventArgs (Tab tab) { Tab = tab; }
			public Tab Tab { get; }
		}
		public class TabUnselectedEventArgs : TabSelectedEventArgs { public TabUnselectedEventArgs (Tab tab) : base (tab) { } }
		public class TabReselectedEventArgs : TabSelectedEventArgs { public TabReselectedEventArgs (Tab tab) : base (tab) { } }
	}

	// A message bar at the bottom of a view's window, with an optional action; the ones showing are listed. It goes after its duration (short 1500 ms, long 2750 ms, else the ms set) unless indefinite.
	public class Snackbar : Java.Lang.Object
	{
		public const int LengthIndefinite = -2;
		public const int LengthShort = -1;
		public const int LengthLong = 0;
		static readonly List<Snackbar> shown = new List<Snackbar> ();
		// Every snackbar shown, in order.
		public static IReadOnlyList<Snackbar> Shown { get { lock (shown) return shown.ToList (); } }
		Action<View> action;

		Snackbar (View view, string text, int duration) { View = view; Text = text; Duration = duration; }
		public View View { get; }
		public string Text { get; private set; }
		public int Duration { get; set; }
		public string ActionText { get; private set; }
		public bool IsShown { get; private set; }

		public static Snackbar Make (View view, string text, int duration) => new Snackbar (view ?? throw new ArgumentNullException (nameof (view), "No suitable parent found from the given view."), text, duration);
		public static Snackbar Make (View view, int resId, int duration) => Make (view, view.Context.GetString (resId), duration);
		public Snackbar SetText (string text) { Text = text; return this; }
		public Snackbar SetAction (string text, Action<View> listener) { ActionText = text; action = listener; return this; }
		public Snackbar SetAction (int resId, Action<View> listener) => SetAction (View.Context.GetString (resId), listener);
		public void Show ()
		{
			IsShown = true;
			lock (shown)
				shown.Add (this);
			if (Duration != LengthIndefinite)
				Looper.MainLooper.Enqueue (Dismiss, Duration == LengthShort ? 1500 : Duration == LengthLong ? 2750 : Duration);
		}
		public void Dismiss () => IsShown = false;
		// A tap on the action: runs it and dismisses the bar.
		public void PressAction ()
		{
			if (!IsShown || action == null)
				return;
			Dismiss ();
			action (View);
		}
		public override string ToString () => Text + (ActionText != null ? " [" + ActionText + "]" : "");
	}
}
