// Stands in for Android.App's dialogs, alerts and notifications: open dialogs are listed (Dialog.Open) with their view trees and buttons; notifications are kept by the NotificationManager, and their intents can be sent.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	public class Dialog : Java.Lang.Object, IDialogInterface
	{
		static readonly List<Dialog> open = new List<Dialog> ();
		// The dialogs showing, oldest first (the last is on top).
		public static IReadOnlyList<Dialog> Open { get { lock (open) return open.ToList (); } }

		public Dialog (Context context) : this (context, 0) { }
		/// <summary>
		/// The theme id is ignored in this stub; on Android it sets the theme that styles the
		/// dialog's window.
		/// </summary>
		public Dialog (Context context, int themeResId) { Context = context; Window = new Window (context); }
		public Context Context { get; }
		public Window Window { get; }
		public bool IsShowing { get; private set; }
		public bool Cancelable { get; private set; } = true;
		public string Title { get; private set; }
		public View ContentView => Window.DecorView;
		// The DialogFragment that owns this dialog, if any.
		internal IDialogInterfaceOnDismissListener DismissListener { get; set; }
		internal IDialogInterfaceOnCancelListener CancelListener { get; set; }

		public event EventHandler DismissEvent;
		public event EventHandler CancelEvent;
		public event EventHandler ShowEvent;

		public void SetTitle (string title) => Title = title;
		public void SetTitle (int titleId) => Title = Context.GetString (titleId);
		public void SetCancelable (bool flag) => Cancelable = flag;
		/// <summary>
		/// Does nothing in this stub; on Android, with true, a touch outside the dialog's window
		/// cancels it.
		/// </summary>
		public void SetCanceledOnTouchOutside (bool cancel) { }
		public void SetOnDismissListener (IDialogInterfaceOnDismissListener listener) => DismissListener = listener;
		public void SetOnCancelListener (IDialogInterfaceOnCancelListener listener) => CancelListener = listener;
		public void SetContentView (View view) => Window.SetContent (view);
		public void SetContentView (int layoutResID) => Window.SetContent (new LayoutInflater (Context).Inflate (layoutResID, null));
		public View FindViewById (int id) => ContentView?.FindViewById (id);
		public T FindViewById<T> (int id) where T : View => (T)FindViewById (id);
		protected virtual void OnCreate (Android.OS.Bundle savedInstanceState) { }
		bool created;

		public virtual void Show ()
		{
			if (IsShowing)
				return;
			if (!created) {
				created = true;
				OnCreate (null);
			}
			IsShowing = true;
			lock (open)
				open.Add (this);
			Window.FocusFirst ();
			ShowEvent?.Invoke (this, EventArgs.Empty);
		}

		public void Hide () { lock (open) open.Remove (this); }

		public virtual void Dismiss ()
		{
			if (!IsShowing)
				return;
			IsShowing = false;
			lock (open)
				open.Remove (this);
			DismissEvent?.Invoke (this, EventArgs.Empty);
			DismissListener?.OnDismiss (this);
		}

		public void Cancel ()
		{
			CancelEvent?.Invoke (this, EventArgs.Empty);
			CancelListener?.OnCancel (this);
			Dismiss ();
		}

		public override string ToString () => GetType ().Name + (Title != null ? " \"" + Title + "\"" : "");
	}

	// An alert: title, message, an optional view or list, and up to three buttons (android.R.id.button1..3), laid out as a view tree.
	public class AlertDialog : Dialog
	{
		readonly LinearLayout layout;
		readonly TextView titleView, messageView;
		readonly FrameLayout custom;
		readonly ListView list;
		readonly Dictionary<DialogButtonType, Button> buttons = new Dictionary<DialogButtonType, Button> ();

		protected internal AlertDialog (Context context) : base (context)
		{
			layout = new LinearLayout (context) { Orientation = Orientation.Vertical };
			layout.AddView (titleView = new TextView (context) { Id = Android.Resource.Id.Title, Visibility = ViewStates.Gone });
			layout.AddView (messageView = new TextView (context) { Id = Android.Resource.Id.Message, Visibility = ViewStates.Gone });
			layout.AddView (custom = new FrameLayout (context) { Id = Android.Resource.Id.Custom });
			layout.AddView (list = new ListView (context) { Id = Android.Resource.Id.List, Visibility = ViewStates.Gone });
			foreach (var which in new[] { DialogButtonType.Positive, DialogButtonType.Negative, DialogButtonType.Neutral }) {
				var b = new Button (context) { Id = Android.Resource.Id.Button1 - 1 - (int)which, Visibility = ViewStates.Gone };
				buttons[which] = b;
				layout.AddView (b);
			}
			SetContentView (layout);
		}

		public string Message => messageView.Visibility == ViewStates.Visible ? messageView.Text : null;
		public new void SetTitle (string title) { base.SetTitle (title); titleView.Text = title; titleView.Visibility = title == null ? ViewStates.Gone : ViewStates.Visible; }
		public new void SetTitle (int titleId) => SetTitle (Context.GetString (titleId));
		public void SetMessage (string message) { messageView.Text = message; messageView.Visibility = message == null ? ViewStates.Gone : ViewStates.Visible; }
		public void SetMessage (Java.Lang.ICharSequence message) => SetMessage (message?.ToString ());
		public void SetView (View view) { custom.RemoveAllViews (); if (view != null) custom.AddView (view); }

		// The button for DialogButtonType (-1 positive, -2 negative, -3 neutral); shown only when it has a label.
		public Button GetButton (int whichButton) => buttons.TryGetValue ((DialogButtonType)whichButton, out var b) && b.Visibility == ViewStates.Visible ? b : null;
		public IEnumerable<Button> Buttons => buttons.Values.Where (b => b.Visibility == ViewStates.Visible);

		// A button press runs its handler, then dismisses the dialog.
		public void SetButton (DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
		{
			var b = buttons[which];
			b.Text = text;
			b.Visibility = ViewStates.Visible;
			b.Click += (s, e) => {
				handler?.Invoke (this, new DialogClickEventArgs ((int)which));
				Dismiss ();
			};
		}

		internal void SetItems (string[] items, EventHandler<DialogClickEventArgs> handler)
		{
			list.Visibility = ViewStates.Visible;
			list.Adapter = new ArrayAdapter<string> (Context, Android.Resource.Layout.SimpleListItem1, items);
			list.ItemClick += (s, e) => {
				handler?.Invoke (this, new DialogClickEventArgs (e.Position));
				Dismiss ();
			};
		}

		public class Builder : Java.Lang.Object
		{
			readonly List<Action<AlertDialog>> steps = new List<Action<AlertDialog>> ();
			bool cancelable = true;
			public Builder (Context context) { Context = context; }
			public Builder (Context context, int themeResId) : this (context) { }
			public Context Context { get; }

			Builder Step (Action<AlertDialog> step) { steps.Add (step); return this; }
			public Builder SetTitle (int titleId) => SetTitle (Context.GetString (titleId));
			public Builder SetTitle (string title) => Step (d => d.SetTitle (title));
			public Builder SetMessage (int messageId) => SetMessage (Context.GetString (messageId));
			public Builder SetMessage (string message) => Step (d => d.SetMessage (message));
			public Builder SetMessage (Java.Lang.ICharSequence message) => SetMessage (message?.ToString ());
			/// <summary>
			/// The icon is dropped in this stub; on Android the builder shows it beside the title.
			/// </summary>
			public Builder SetIcon (int iconId) => this;
			public Builder SetView (View view) => Step (d => d.SetView (view));
			public Builder SetView (int layoutResId) => Step (d => d.SetView (new LayoutInflater (Context).Inflate (layoutResId, null)));
			public Builder SetCancelable (bool cancelable) { this.cancelable = cancelable; return this; }
			public Builder SetPositiveButton (int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton (Context.GetString (textId), handler);
			public Builder SetPositiveButton (string text, EventHandler<DialogClickEventArgs> handler) => Step (d => d.SetButton (DialogButtonType.Positive, text, handler));
			public Builder SetNegativeButton (int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton (Context.GetString (textId), handler);
			public Builder SetNegativeButton (string text, EventHandler<DialogClickEventArgs> handler) => Step (d => d.SetButton (DialogButtonType.Negative, text, handler));
			public Builder SetNeutralButton (int textId, EventHandler<DialogClickEventArgs> handler) => SetNeutralButton (Context.GetString (textId), handler);
			public Builder SetNeutralButton (string text, EventHandler<DialogClickEventArgs> handler) => Step (d => d.SetButton (DialogButtonType.Neutral, text, handler));
			public Builder SetItems (string[] items, EventHandler<DialogClickEventArgs> handler) => Step (d => d.SetItems (items, handler));
			public Builder SetOnDismissListener (IDialogInterfaceOnDismissListener listener) => Step (d => d.SetOnDismissListener (listener));

			public AlertDialog Create ()
			{
				var d = new AlertDialog (Context);
				foreach (var step in steps)
					step (d);
				d.SetCancelable (cancelable);
				return d;
			}

			public AlertDialog Show ()
			{
				var d = Create ();
				d.Show ();
				return d;
			}
		}
	}

	public class ProgressDialog : AlertDialog
	{
		public ProgressDialog (Context context) : base (context) { }
		public ProgressDialog (Context context, int theme) : base (context) { }
		public bool Indeterminate { get; set; }
		public int Progress { get; set; }
		/// <summary>
		/// These values are only stored in this stub; on Android they drive the progress bar the
		/// dialog shows.
		/// </summary>
		public int Max { get; set; } = 100;
	}

	public enum DialogFragmentStyle { Normal = 0, NoTitle = 1, NoFrame = 2, NoInput = 3 }

	[Flags] public enum NotificationDefaults { Sound = 1, Vibrate = 2, Lights = 4, All = -1 }
	public enum NotificationPriority { Min = -2, Low = -1, Default = 0, High = 1, Max = 2 }
	[Flags] public enum NotificationFlags { AutoCancel = 16, OngoingEvent = 2 }
	[Flags] public enum PendingIntentFlags { OneShot = 0x40000000, NoCreate = 0x20000000, CancelCurrent = 0x10000000, UpdateCurrent = 0x8000000 }

	// A posted notification: what NotificationCompat.Builder set.
	public class Notification : Java.Lang.Object
	{
		public string ContentTitle, ContentText, TickerText;
		public int SmallIcon;
		public Graphics.Bitmap LargeIcon;
		public PendingIntent ContentIntent, DeleteIntent;
		public List<(int icon, string title, PendingIntent intent)> Actions = new List<(int, string, PendingIntent)> ();
		public List<string> Lines = new List<string> ();
		public NotificationDefaults Defaults;
		public NotificationFlags Flags;
		public int Priority;
		public long When;
		public Net.Uri Sound;
		public override string ToString () => ContentTitle + ": " + ContentText;
	}

	// The device's notification shade: posted notifications by id, newest last. Tap opens one (its content intent), Swipe dismisses it (its delete intent).
	public class NotificationManager : Java.Lang.Object
	{
		public static readonly NotificationManager Device = new NotificationManager ();
		readonly List<(int id, Notification notification)> shown = new List<(int, Notification)> ();
		// Every notification ever posted, in order.
		public readonly List<Notification> History = new List<Notification> ();
		public IReadOnlyList<(int id, Notification notification)> Shown { get { lock (shown) return shown.ToList (); } }

		public void Notify (int id, Notification notification)
		{
			lock (shown) {
				shown.RemoveAll (n => n.id == id);
				shown.Add ((id, notification));
				History.Add (notification);
			}
		}
		/// <summary>
		/// The tag is ignored in this stub, so two notifications with the same id but different
		/// tags replace each other; on Android a notification is keyed by its tag and id together.
		/// </summary>
		public void Notify (string tag, int id, Notification notification) => Notify (id, notification);
		public void Cancel (int id) { lock (shown) shown.RemoveAll (n => n.id == id); }
		public void CancelAll () { lock (shown) shown.Clear (); }

		public void Tap (int id)
		{
			var n = Shown.FirstOrDefault (s => s.id == id).notification;
			if (n == null) return;
			if (n.Flags.HasFlag (NotificationFlags.AutoCancel)) Cancel (id);
			n.ContentIntent?.Send ();
		}

		public void Swipe (int id)
		{
			var n = Shown.FirstOrDefault (s => s.id == id).notification;
			if (n == null) return;
			Cancel (id);
			n.DeleteIntent?.Send ();
		}

		public void PressAction (int id, int index)
		{
			var n = Shown.FirstOrDefault (s => s.id == id).notification;
			n?.Actions[index].intent?.Send ();
		}
	}

	public class PendingIntent : Java.Lang.Object
	{
		enum Kind { Activity, Broadcast, Service }
		readonly Kind kind;
		readonly Context context;
		public Intent Intent { get; }
		public int RequestCode { get; }
		PendingIntent (Kind kind, Context context, int requestCode, Intent intent) { this.kind = kind; this.context = context; RequestCode = requestCode; Intent = intent; }

		/// <summary>
		/// The flags are ignored and each call makes a new PendingIntent in this stub; on Android
		/// they govern reuse of a matching one, and NoCreate gives null when none exists.
		/// </summary>
		public static PendingIntent GetActivity (Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent (Kind.Activity, context, requestCode, intent);
		public static PendingIntent GetBroadcast (Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent (Kind.Broadcast, context, requestCode, intent);
		public static PendingIntent GetService (Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent (Kind.Service, context, requestCode, intent);

		// Does what was wrapped: starts the activity or service, or sends the broadcast, from the application context.
		public void Send ()
		{
			var ctx = Application.Context;
			switch (kind) {
			case Kind.Activity: ctx.StartActivity (Intent); break;
			case Kind.Broadcast: ctx.SendBroadcast (Intent); break;
			case Kind.Service: ctx.StartService (Intent); break;
			}
		}
	}
}
