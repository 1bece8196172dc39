// Stands in for Android.App's application, activities and services: their lifecycles run on the UI thread; ActivityStack is the task a device drives (start the app, list, go back).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
	public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ApplicationAttribute : Attribute
	{
		public bool Debuggable { get; set; }
		public string Icon { get; set; }
		public string Label { get; set; }
		public string Theme { get; set; }
		public bool LargeHeap { get; set; }
		public bool AllowBackup { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public string Name { get; set; }
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
		public bool Exported { get; set; }
		public Type ParentActivity { get; set; }
		public Content.PM.LaunchMode LaunchMode { get; set; }
		public Content.PM.ScreenOrientation ScreenOrientation { get; set; }
		public Content.PM.ConfigChanges ConfigurationChanges { get; set; }
		public SoftInput WindowSoftInputMode { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute
	{
		public string Name { get; set; }
		public bool Exported { get; set; }
		public string Permission { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class BroadcastReceiverAttribute : Attribute
	{
		public string Name { get; set; }
		public bool Enabled { get; set; }
		public bool Exported { get; set; }
		public string Permission { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute (string[] actions) { Actions = actions; }
		public string[] Actions { get; }
		public string[] Categories { get; set; }
		public string DataScheme { get; set; }
		public string DataHost { get; set; }
		public string DataPath { get; set; }
		public string DataPathPrefix { get; set; }
		public int Priority { get; set; }
	}

	public class Application : ContextWrapper
	{
		static Context context = new Context ();
		// The process's application context: the app's Application once created, a plain context before.
		public static Context Context => context;
		public Application () { context = this; }
		public Application (IntPtr javaReference, Runtime.JniHandleOwnership transfer) { context = this; }
		public virtual void OnCreate () { }
		public virtual void OnTerminate () { }
		public virtual void OnLowMemory () { }
		public override Context ApplicationContext => this;
	}

	public class ContextThemeWrapper : ContextWrapper
	{
		public ContextThemeWrapper () { }
		public ContextThemeWrapper (IntPtr handle, Runtime.JniHandleOwnership transfer) { }
	}

	public class Activity : ContextThemeWrapper, ContextMenuOwner
	{
		internal enum State { New, Created, Started, Resumed, Paused, Stopped, Destroyed }
		internal State LifecycleState = State.New;
		internal (Activity activity, Support.V4.App.Fragment fragment, int requestCode)? ResultTo;
		Result resultCode = Result.Canceled;
		Intent resultData;
		readonly Widget.FrameLayout content;
		Menu optionsMenu;

		public Activity ()
		{
			Window = new Window (this);
			content = new Widget.FrameLayout (this) { Id = Android.Resource.Id.Content };
			Window.SetContent (content);
		}
		public Activity (IntPtr handle, Runtime.JniHandleOwnership transfer) : this () { }

		public Intent Intent { get; set; }
		public Window Window { get; }
		public Application Application => App.Application.Context as Application;
		public bool IsFinishing { get; private set; }
		public bool IsDestroyed => LifecycleState == State.Destroyed;
		public bool IsResumed => LifecycleState == State.Resumed;
		public string Title { get; set; }
		public void SetTitle (int titleId) => Title = GetString (titleId);
		public View CurrentFocus => Window.CurrentFocus;
		/// <summary>
		/// Each read makes a new inflater in this stub; on Android the activity hands back its
		/// window's inflater, the same one every time.
		/// </summary>
		public LayoutInflater LayoutInflater => new LayoutInflater (this);
		public MenuInflater MenuInflater => new MenuInflater (this);
		// The activity's whole view tree: the content frame (android.R.id.content) holding what SetContentView set.
		public View ContentRoot => content;

		public virtual void SetContentView (int layoutResID)
		{
			content.RemoveAllViews ();
			LayoutInflater.Inflate (layoutResID, content, true);
		}

		public virtual void SetContentView (View view)
		{
			content.RemoveAllViews ();
			content.AddView (view);
		}

		public View FindViewById (int id) => content.FindViewById (id);
		public T FindViewById<T> (int id) where T : View => (T)FindViewById (id);

		// Runs at once on the UI thread, else queues it there.
		public void RunOnUiThread (Action action)
		{
			if (Looper.MainLooper.IsCurrentThread)
				action ();
			else
				Looper.MainLooper.Enqueue (action);
		}
		public void RunOnUiThread (Java.Lang.IRunnable action) => RunOnUiThread (action.Run);

		protected virtual void OnCreate (Bundle savedInstanceState) { }
		protected virtual void OnPostCreate (Bundle savedInstanceState) { }
		protected virtual void OnStart () { }
		protected virtual void OnRestart () { }
		protected virtual void OnResume () { }
		protected virtual void OnPostResume () { }
		protected virtual void OnPause () { }
		protected virtual void OnStop () { }
		protected virtual void OnDestroy () { }
		protected virtual void OnNewIntent (Intent intent) { }
		protected virtual void OnSaveInstanceState (Bundle outState) { }
		protected virtual void OnActivityResult (int requestCode, Result resultCode, Intent data) { }
		public virtual void OnConfigurationChanged (Content.Res.Configuration newConfig) { }
		public virtual void OnBackPressed () => Finish ();
		public virtual bool OnCreateOptionsMenu (IMenu menu) => true;
		public virtual bool OnPrepareOptionsMenu (IMenu menu) => true;
		public virtual bool OnOptionsItemSelected (IMenuItem item) => false;
		public virtual void OnCreateContextMenu (IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo) { }
		public virtual bool OnContextItemSelected (IMenuItem item) => false;

		public void StartActivityForResult (Intent intent, int requestCode) => ActivityStack.Start (this, intent, (this, null, requestCode));
		public void SetResult (Result resultCode) => SetResult (resultCode, null);
		public void SetResult (Result resultCode, Intent data) { this.resultCode = resultCode; resultData = data; }
		/// <summary>
		/// The animations are dropped in this stub, unlike Android, where the two resource ids set
		/// the enter and exit animations of the transition just started or finished.
		/// </summary>
		public void OverridePendingTransition (int enterAnim, int exitAnim) { }
		public void RegisterForContextMenu (View view) => view.ContextMenuOwner = this;
		public void UnregisterForContextMenu (View view) => view.ContextMenuOwner = null;
		public void InvalidateOptionsMenu () => optionsMenu = null;
		public void SupportInvalidateOptionsMenu () => InvalidateOptionsMenu ();

		// Ends the activity: the task drops it and the one below comes back (on the UI thread's next turn).
		public virtual void Finish ()
		{
			if (IsFinishing)
				return;
			IsFinishing = true;
			Looper.MainLooper.Enqueue (() => ActivityStack.Remove (this));
		}

		// The options menu as the action bar shows it: the activity's items, then those of its fragments with options menus (built when first asked for, or after InvalidateOptionsMenu; prepared every time).
		public Menu OptionsMenu {
			get {
				if (optionsMenu == null) {
					optionsMenu = new Menu ();
					OnCreateOptionsMenu (optionsMenu);
					foreach (var f in MenuFragments)
						f.OnCreateOptionsMenu (optionsMenu, MenuInflater);
				}
				OnPrepareOptionsMenu (optionsMenu);
				foreach (var f in MenuFragments)
					f.OnPrepareOptionsMenu (optionsMenu);
				return optionsMenu;
			}
		}

		internal virtual IEnumerable<Support.V4.App.Fragment> MenuFragments => Enumerable.Empty<Support.V4.App.Fragment> ();

		// Picks an options item: the activity first, then its fragments, until one handles it; an item with an action view expands it.
		public bool SelectOptionsItem (IMenuItem item)
		{
			if (!item.IsVisible || !item.IsEnabled)
				return false;
			if (OnOptionsItemSelected (item) || MenuFragments.Any (f => f.OnOptionsItemSelected (item)))
				return true;
			return item.ActionView != null && item.ExpandActionView ();
		}

		// The Up button of the action bar (android.R.id.home).
		public bool SelectHome () => SelectOptionsItem (new MenuItem (Android.Resource.Id.Home, 0, "Up"));

		void ContextMenuOwner.CreateContextMenu (IContextMenu menu, View view, IContextMenuContextMenuInfo info) => OnCreateContextMenu (menu, view, info);
		bool ContextMenuOwner.ContextItemSelected (IMenuItem item) => OnContextItemSelected (item);

		internal virtual void PerformCreate (Bundle state) { OnCreate (state); OnPostCreate (state); LifecycleState = State.Created; }
		internal virtual void PerformStart () { if (LifecycleState == State.Stopped) OnRestart (); OnStart (); LifecycleState = State.Started; }
		internal virtual void PerformResume ()
		{
			OnResume ();
			OnPostResume ();
			LifecycleState = State.Resumed;
			Window.FocusFirst ();
			content.ViewTreeObserver.DispatchOnGlobalLayout ();
		}
		internal virtual void PerformPause () { OnPause (); LifecycleState = State.Paused; }
		internal virtual void PerformStop () { OnStop (); LifecycleState = State.Stopped; }
		internal virtual void PerformDestroy ()
		{
			OnDestroy ();
			LifecycleState = State.Destroyed;
			foreach (var d in Dialog.Open.Where (d => d.Context == this).ToList ())
				d.Dismiss ();
		}
		internal void PerformNewIntent (Intent intent) => OnNewIntent (intent);
		internal virtual void DispatchActivityResult (Support.V4.App.Fragment fragment, int requestCode, Result code, Intent data) => OnActivityResult (requestCode, code, data);
		internal (Result, Intent) ResultOut => (resultCode, resultData);

		public override Java.Lang.Object GetSystemService (string name) => base.GetSystemService (name);
		/// <summary>
		/// Gives the bare type name in this stub, unlike Java's default, which gives the Java class
		/// name followed by an identity hash.
		/// </summary>
		public override string ToString () => GetType ().Name;
	}

	// The task: the activities started, bottom to top. All changes happen on the UI thread (Looper.MainLooper); a device reads it there too.
	public static class ActivityStack
	{
		static readonly List<Activity> stack = new List<Activity> ();

		public static IReadOnlyList<Activity> Activities => stack.ToList ();
		public static Activity Current => stack.LastOrDefault (a => !a.IsFinishing);
		// Intents no activity of the app answers (a browser link, the image picker…): what the phone would have opened.
		public static readonly List<Intent> External = new List<Intent> ();
		// Who hears the answer of the last of them started for a result (the image picker).
		static (Activity, Support.V4.App.Fragment, int)? awaiting;
		public static event EventHandler Changed;

		// Creates the app's [Application] class and starts its MainLauncher activity; returns the application.
		public static Application Launch (Assembly app)
		{
			return Looper.MainLooper.Invoke (() => {
				var types = app.GetTypes ();
				var appType = types.FirstOrDefault (t => t.GetCustomAttribute<ApplicationAttribute> () != null && typeof (Application).IsAssignableFrom (t));
				Application application = null;
				if (appType != null) {
					var ctor = appType.GetConstructor (new[] { typeof (IntPtr), typeof (Runtime.JniHandleOwnership) });
					application = (Application)(ctor != null ? ctor.Invoke (new object[] { IntPtr.Zero, Runtime.JniHandleOwnership.DoNotTransfer }) : Activator.CreateInstance (appType));
					application.OnCreate ();
				}
				var launcher = types.FirstOrDefault (t => t.GetCustomAttribute<ActivityAttribute> ()?.MainLauncher == true)
					?? throw new InvalidOperationException ("No activity of " + app.GetName ().Name + " is marked MainLauncher.");
				var intent = new Intent (Intent.ActionMain).AddCategory (Intent.CategoryLauncher).AddFlags (ActivityFlags.NewTask);
				intent.SetClass (App.Application.Context, launcher);
				Start (App.Application.Context, intent);
				return application;
			});
		}

		internal static void Start (Context from, Intent intent, (Activity, Support.V4.App.Fragment, int)? resultTo = null)
		{
			var type = intent.TargetType;
			if (type == null || !typeof (Activity).IsAssignableFrom (type)) {
				lock (External)
					External.Add (intent);
				awaiting = resultTo ?? awaiting;
				return;
			}
			Looper.MainLooper.Enqueue (() => Launch (type, intent, resultTo));
		}

		static void Launch (Type type, Intent intent, (Activity, Support.V4.App.Fragment, int)? resultTo)
		{
			Pause (stack.LastOrDefault ()); // the one on screen, even when finishing, pauses before another resumes
			var top = Current;
			// Of the launch modes, only SingleTop is honoured in this stub; on Android, SingleTask
			// and SingleInstance also reuse an existing instance instead of creating another.
			var singleTop = type.GetCustomAttribute<ActivityAttribute> ()?.LaunchMode == Content.PM.LaunchMode.SingleTop || intent.Flags.HasFlag (ActivityFlags.SingleTop);
			var existing = stack.LastOrDefault (a => a.GetType () == type && !a.IsFinishing);
			if (existing != null && intent.Flags.HasFlag (ActivityFlags.ClearTop)) {
				foreach (var above in stack.SkipWhile (a => a != existing).Skip (1).Reverse ().ToList ())
					Drop (above);
				if (singleTop) {
					Deliver (existing, intent);
					return;
				}
				Drop (existing);
			} else if (existing != null && intent.Flags.HasFlag (ActivityFlags.ReorderToFront) && existing != top) {
				Pause (top);
				stack.Remove (existing);
				stack.Add (existing);
				Deliver (existing, intent);
				Stop (top);
				return;
			} else if (existing != null && existing == top && singleTop) {
				Deliver (existing, intent);
				return;
			}
			top = Current;
			Pause (top);
			var activity = (Activity)Activator.CreateInstance (type);
			activity.Intent = intent;
			activity.ResultTo = resultTo;
			stack.Add (activity);
			activity.PerformCreate (null);
			if (!activity.IsFinishing) {
				activity.PerformStart ();
				activity.PerformResume ();
			}
			Stop (top);
			Changed?.Invoke (null, EventArgs.Empty);
		}

		static void Deliver (Activity a, Intent intent)
		{
			bool resumed = a.LifecycleState == Activity.State.Resumed;
			if (resumed) a.PerformPause ();
			a.PerformNewIntent (intent);
			if (a.LifecycleState == Activity.State.Stopped) a.PerformStart ();
			a.PerformResume ();
			Changed?.Invoke (null, EventArgs.Empty);
		}

		static void Pause (Activity a) { if (a != null && a.LifecycleState == Activity.State.Resumed) a.PerformPause (); }
		static void Stop (Activity a) { if (a != null && (a.LifecycleState == Activity.State.Paused || a.LifecycleState == Activity.State.Started)) a.PerformStop (); }

		static void Drop (Activity a)
		{
			Pause (a);
			Stop (a);
			if (a.LifecycleState != Activity.State.Destroyed)
				a.PerformDestroy ();
			stack.Remove (a);
		}

		// A finished activity goes (hearing its caller's result first); then, on the next turn, the top one resumes unless something was started over it meanwhile.
		internal static void Remove (Activity a)
		{
			if (!stack.Contains (a))
				return;
			Pause (a);
			if (a.ResultTo is var (to, fragment, code) && to != null) {
				var (result, data) = a.ResultOut;
				to.DispatchActivityResult (fragment, code, result, data);
			}
			Stop (a);
			if (a.LifecycleState != Activity.State.Destroyed)
				a.PerformDestroy ();
			stack.Remove (a);
			Changed?.Invoke (null, EventArgs.Empty);
			Looper.MainLooper.Enqueue (() => {
				var top = Current;
				if (top == null || top.LifecycleState == Activity.State.Resumed)
					return;
				if (top.LifecycleState != Activity.State.Started && top.LifecycleState != Activity.State.Paused)
					top.PerformStart ();
				top.PerformResume ();
				Changed?.Invoke (null, EventArgs.Empty);
			});
		}

		// The outside activity started for a result answers its caller (a picked file); false when none waits.
		public static bool Answer (Result code, Intent data)
		{
			if (!(awaiting is var (to, fragment, requestCode)))
				return false;
			awaiting = null;
			to.DispatchActivityResult (fragment, requestCode, code, data);
			return true;
		}

		// The home key: the app goes to the background (its top activity pauses and stops); starting an activity brings it back.
		public static void Home ()
		{
			Pause (Current);
			Stop (Current);
			Changed?.Invoke (null, EventArgs.Empty);
		}

		// The back key: closes the context menu or top dialog if there is one (when it may be cancelled), else the activity's OnBackPressed.
		public static void Back ()
		{
			if (ContextMenu.Current != null) {
				ContextMenu.Current.Dismiss ();
				return;
			}
			var dialog = Dialog.Open.LastOrDefault ();
			if (dialog != null) {
				if (dialog.Cancelable)
					dialog.Cancel ();
				return;
			}
			Current?.OnBackPressed ();
		}
	}

	public enum StartCommandResult { NotSticky = 2, Sticky = 1, RedeliverIntent = 3 }
	[Flags] public enum StartCommandFlags { None = 0, Redelivery = 1, Retry = 2 }

	// A service: created once per class by StartService, told each start on the UI thread, destroyed by StopService/StopSelf.
	public abstract class Service : ContextWrapper
	{
		static readonly Dictionary<Type, Service> running = new Dictionary<Type, Service> ();
		int lastStartId;
		public Service () { }
		public Service (IntPtr handle, Runtime.JniHandleOwnership transfer) { }

		public static IReadOnlyCollection<Service> Running { get { lock (running) return running.Values.ToList (); } }
		public Application Application => App.Application.Context as Application;

		public virtual void OnCreate () { }
		public virtual StartCommandResult OnStartCommand (Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
		public abstract IBinder OnBind (Intent intent);
		public virtual void OnDestroy () { }
		public void StopSelf () => Looper.MainLooper.Enqueue (() => Stop (GetType ()));

		internal static ComponentName Start (Context from, Intent intent)
		{
			var type = intent.TargetType;
			if (type == null || !typeof (Service).IsAssignableFrom (type))
				return null;
			Looper.MainLooper.Enqueue (() => {
				Service s;
				bool created = false;
				lock (running)
					if (!running.TryGetValue (type, out s)) {
						running[type] = s = (Service)Activator.CreateInstance (type);
						created = true;
					}
				if (created)
					s.OnCreate ();
				s.OnStartCommand (intent, StartCommandFlags.None, ++s.lastStartId);
			});
			return new ComponentName (from, type);
		}

		internal static bool Stop (Type type)
		{
			Service s;
			lock (running)
				if (type == null || !running.Remove (type, out s))
					return false;
			s.OnDestroy ();
			return true;
		}
	}
}
