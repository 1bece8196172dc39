// Stands in for the Android-only packages: Google Analytics (Android.Gms.Analytics), push (Gcm.Client), crash reporting (Xamarin.Insights), and the image loaders FFImageLoading and Picasso. They record what they are given and fail nothing; image loaders record the URL they were asked to load into a view.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Android.Gms.Analytics
{
	public class GoogleAnalytics : Java.Lang.Object
	{
		static readonly GoogleAnalytics instance = new GoogleAnalytics ();
		public static GoogleAnalytics GetInstance (Context context) => instance;
		public Tracker NewTracker (string trackingId) => new Tracker (trackingId);
	}

	// Keeps the hits sent, each with the tracker's fields at the time.
	public class Tracker : Java.Lang.Object
	{
		readonly Dictionary<string, string> fields = new Dictionary<string, string> ();
		public static readonly List<IDictionary<string, string>> Hits = new List<IDictionary<string, string>> ();
		internal Tracker (string trackingId) { fields["&tid"] = trackingId; }
		public void Set (string key, string value) => fields[key] = value;
		public void SetScreenName (string screenName) => fields["&cd"] = screenName;
		public void Send (IDictionary<string, string> parameters)
		{
			var hit = new Dictionary<string, string> (fields);
			foreach (var kv in parameters)
				hit[kv.Key] = kv.Value;
			lock (Hits)
				Hits.Add (hit);
		}
	}

	public static class HitBuilders
	{
		public class ScreenViewBuilder : Java.Lang.Object
		{
			readonly Dictionary<string, string> values = new Dictionary<string, string> { ["&t"] = "screenview" };
			public ScreenViewBuilder Set (string key, string value) { values[key] = value; return this; }
			public IDictionary<string, string> Build () => new Dictionary<string, string> (values);
		}
	}
}

namespace Gcm.Client
{
	// Push registration on a device without Google services: registering gives a made-up id (kept in the app's preferences) and tells the app's GcmServiceBase; Push delivers a message to it as a push would.
	// The device's one connection to the push service is a long poll, for the registered id, of the stand-in server the app's configuration (radium-configuration) points at.
	public static class GcmClient
	{
		const string KeyId = "gcm.registration_id", KeyOnServer = "gcm.registered_on_server";
		public static readonly List<string[]> Registrations = new List<string[]> ();
		static ISharedPreferences Prefs (Context c) => Android.Preferences.PreferenceManager.GetDefaultSharedPreferences (c);
		static Thread connection;

		// The device has push: its connection is kept from the first check on.
		public static void CheckDevice (Context context)
		{
			// Gcm.Client's CheckDevice throws when the device lacks Google services; here it never
			// fails and instead starts the long-poll thread once.
			lock (Registrations)
				if (connection == null)
					(connection = new Thread (Listen) { IsBackground = true, Name = "push" }).Start ();
		}

		static void Listen ()
		{
			var http = new HttpClient { Timeout = TimeSpan.FromSeconds (40) };
			while (true) {
				try {
					var context = Android.App.Application.Context;
					var id = GetRegistrationId (context);
					var configuration = Prefs (context).GetString ("radium-configuration", "");
					if (id.Length == 0 || configuration.Length == 0) {
						Thread.Sleep (500);
						continue;
					}
					var server = new Uri ((string)JObject.Parse (configuration)["FriendsServiceUrl"]).GetLeftPart (UriPartial.Authority);
					foreach (var data in JsonConvert.DeserializeObject<List<Dictionary<string, string>>> (http.GetStringAsync (server + "/push/" + Uri.EscapeDataString (id)).Result))
						Push (data);
				} catch (Exception) {
					Thread.Sleep (1000);
				}
			}
		}

		/// <summary>
		/// Checks nothing; Gcm.Client's CheckManifest throws when the manifest lacks the needed
		/// permissions or receiver.
		/// </summary>
		public static void CheckManifest (Context context) { }
		public static string GetRegistrationId (Context context) => Prefs (context).GetString (KeyId, "");
		public static bool IsRegistered (Context context) => GetRegistrationId (context).Length > 0;
		public static bool IsRegisteredOnServer (Context context) => Prefs (context).GetBoolean (KeyOnServer, false);
		public static void SetRegisteredOnServer (Context context, bool flag) => Prefs (context).Edit ().PutBoolean (KeyOnServer, flag).Commit ();

		public static void Register (Context context, params string[] senderIds)
		{
			lock (Registrations)
				Registrations.Add (senderIds);
			var id = "stand-in-" + Guid.NewGuid ().ToString ("N");
			Prefs (context).Edit ().PutString (KeyId, id).Commit ();
			// The id is saved before Register returns; with GCM it arrives later, from Google's
			// servers.
			Send (context, GcmServiceBase.ActionRegistration, new Bundle ().With ("registration_id", id));
		}

		public static void UnRegister (Context context)
		{
			var id = GetRegistrationId (context);
			Prefs (context).Edit ().Remove (KeyId).Remove (KeyOnServer).Commit ();
			Send (context, GcmServiceBase.ActionRegistration, new Bundle ().With ("unregistered", id));
		}

		// A push message with these extras (all strings, as GCM sends them).
		public static void Push (IDictionary<string, string> data)
		{
			var extras = new Bundle ();
			foreach (var kv in data)
				extras.PutString (kv.Key, kv.Value);
			Send (Android.App.Application.Context, GcmServiceBase.ActionReceive, extras);
		}

		static Bundle With (this Bundle b, string key, string value) { b.PutString (key, value); return b; }

		// To the service named by the app's GcmBroadcastReceiverBase<TService>.
		static void Send (Context context, string action, Bundle extras)
		{
			var service = AppDomain.CurrentDomain.GetAssemblies ().Where (a => !a.IsDynamic).SelectMany (a => { try { return a.GetTypes (); } catch { return new Type[0]; } })
				.Select (t => t.BaseType).FirstOrDefault (b => b != null && b.IsGenericType && b.GetGenericTypeDefinition () == typeof (GcmBroadcastReceiverBase<>))?.GetGenericArguments ()[0];
			if (service == null)
				return;
			// The intent goes straight to the service, skipping the app's receiver that GCM's
			// broadcast would reach first.
			var intent = new Intent (context, service).SetAction (action).PutExtras (extras);
			context.StartService (intent);
		}
	}

	public abstract class GcmBroadcastReceiverBase<TService> : BroadcastReceiver where TService : GcmServiceBase
	{
		public override void OnReceive (Context context, Intent intent) => context.StartService (new Intent (intent).SetClass (context, typeof (TService)));
	}

	public abstract class GcmServiceBase : Service
	{
		internal const string ActionRegistration = "com.google.android.c2dm.intent.REGISTRATION";
		internal const string ActionReceive = "com.google.android.c2dm.intent.RECEIVE";
		protected GcmServiceBase (params string[] senderIds) { SenderIds = senderIds; }
		public string[] SenderIds { get; }
		protected abstract void OnMessage (Context context, Intent intent);
		protected abstract void OnError (Context context, string errorId);
		protected abstract void OnRegistered (Context context, string registrationId);
		protected abstract void OnUnRegistered (Context context, string registrationId);
		protected virtual bool OnRecoverableError (Context context, string errorId) => true;
		public override IBinder OnBind (Intent intent) => null;

		public override StartCommandResult OnStartCommand (Intent intent, StartCommandFlags flags, int startId)
		{
			// Only messages and registration results are handled; OnError and OnRecoverableError
			// are never called here, since nothing in this stub reports an error.
			if (intent.Action == ActionReceive)
				OnMessage (this, intent);
			else if (intent.Action == ActionRegistration && intent.HasExtra ("registration_id"))
				OnRegistered (this, intent.GetStringExtra ("registration_id"));
			else if (intent.Action == ActionRegistration && intent.HasExtra ("unregistered"))
				OnUnRegistered (this, intent.GetStringExtra ("unregistered"));
			return StartCommandResult.NotSticky;
		}
	}
}

namespace Xamarin
{
	// Crash reporting: keeps what it is told; there are never pending crash reports.
	public static class Insights
	{
		public static readonly List<string> Reports = new List<string> ();
		public static event EventHandler<bool> HasPendingCrashReport;
		public static string ApiKey { get; private set; }
		public static bool IsInitialized => ApiKey != null;
		public static void Initialize (string apiKey, Context appContext) { ApiKey = apiKey; HasPendingCrashReport?.GetType (); }
		public static Task PurgePendingCrashReports () => Task.CompletedTask;
		public static void Identify (string uid, string key, string value) => Add ("identify " + uid + " " + key + "=" + value);
		public static void Identify (string uid, IDictionary<string, string> table) => Add ("identify " + uid + " " + string.Join (", ", table.Select (kv => kv.Key + "=" + kv.Value)));
		static void Add (string line) { lock (Reports) Reports.Add (line); }
	}
}

namespace FFImageLoading
{
	public static class ImageService
	{
		public static Work.TaskParameter LoadUrl (string url) => new Work.TaskParameter (url);
		public static Work.TaskParameter LoadCompiledResource (string resourceName) => new Work.TaskParameter ("drawable://" + resourceName);
	}
}

namespace FFImageLoading.Work
{
	public enum ImageSource { Filepath, Url, ApplicationBundle, CompiledResource, Stream }
	public interface ITransformation { string Key { get; } }

	// A load request: Into records the URL in the view (its placeholder when there is no URL).
	public class TaskParameter
	{
		readonly string url;
		string placeholder;
		internal TaskParameter (string url) { this.url = url; }
		public List<ITransformation> Transformations { get; } = new List<ITransformation> ();
		public TaskParameter LoadingPlaceholder (string path, ImageSource source) { placeholder = path; return this; }
		/// <summary>
		/// The error placeholder and down-sampling are ignored; since nothing is really loaded, no
		/// load fails or is resized.
		/// </summary>
		public TaskParameter ErrorPlaceholder (string path, ImageSource source) => this;
		/// <summary>
		/// Transformations are kept but never applied to any image.
		/// </summary>
		public TaskParameter Transform (ITransformation transformation) { Transformations.Add (transformation); return this; }
		public TaskParameter DownSample (int width = 0, int height = 0) => this;
		public void Into (Views.ImageViewAsync imageView) => imageView.ImageSource = string.IsNullOrEmpty (url) ? placeholder : url;
	}
}

namespace FFImageLoading.Transformations
{
	public class CircleTransformation : Work.ITransformation
	{
		public string Key => "CircleTransformation";
	}
}

namespace FFImageLoading.Views
{
	public class ImageViewAsync : ImageView
	{
		public ImageViewAsync (Context context) : base (context) { }
		public ImageViewAsync (Context context, Android.Util.IAttributeSet attrs) : base (context, attrs) { }
		public ImageViewAsync (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }
	}
}

namespace FFImageLoading.Cross
{
	public class MvxCachedImageView : Views.ImageViewAsync
	{
		public MvxCachedImageView (Context context) : base (context) { }
	}
}

namespace Squareup.Picasso
{
	public interface ITransformation
	{
		Bitmap Transform (Bitmap source);
		string Key { get; }
	}

	public class Picasso : Java.Lang.Object
	{
		static readonly Picasso instance = new Picasso ();
		// Every URL or resource asked for, in order.
		public static readonly List<string> Requests = new List<string> ();
		public static Picasso With (Context context) => instance;
		/// <summary>
		/// An empty path is recorded like any other; Picasso throws IllegalArgumentException for
		/// one.
		/// </summary>
		public RequestCreator Load (string path) => new RequestCreator (path);
		/// <summary>
		/// A zero id gives a request here; Picasso throws IllegalArgumentException for it.
		/// </summary>
		public RequestCreator Load (int resourceId) => new RequestCreator ("drawable/" + (Android.Content.Res.Resources.NameOf ("Drawable", resourceId) ?? resourceId.ToString ()));
	}

	// A load request: Into records the URL in the view (the placeholder when there is none); Get gives a bitmap standing for it.
	public class RequestCreator : Java.Lang.Object
	{
		readonly string source;
		string placeholder, error;
		readonly List<ITransformation> transformations = new List<ITransformation> ();
		internal RequestCreator (string source) { this.source = source; lock (Picasso.Requests) Picasso.Requests.Add (source); }
		string Res (int id) => "drawable/" + (Android.Content.Res.Resources.NameOf ("Drawable", id) ?? Android.Content.Res.Resources.NameOf ("Color", id) ?? id.ToString ());
		public RequestCreator Placeholder (int resId) { placeholder = Res (resId); return this; }
		public RequestCreator Error (int resId) { error = Res (resId); return this; }
		/// <summary>
		/// Fit, CenterCrop and the resizes change nothing and are not checked; Picasso throws at
		/// load when Fit is combined with a resize, or when CenterCrop has neither.
		/// </summary>
		public RequestCreator Fit () => this;
		public RequestCreator CenterCrop () => this;
		public RequestCreator NoFade () => this;
		public RequestCreator Resize (int w, int h) => this;
		public RequestCreator ResizeDimen (int w, int h) => this;
		public RequestCreator Transform (ITransformation transformation) { transformations.Add (transformation); return this; }
		public void Into (ImageView target) => target.ImageSource = source ?? error ?? placeholder;
		/// <summary>
		/// Returns at once from any thread; Picasso's get fetches the image and throws when called
		/// on the main thread.
		/// </summary>
		public Bitmap Get () => source == null ? null : new Bitmap (1, 1, source);
	}
}
