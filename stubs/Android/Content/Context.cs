// Stands in for Android.Content.Context and its resources: package info from the app's manifest, values from Resources/values/*.xml, assets, system services, starting activities, services and receivers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Android.Content
{
	public class Context : Java.Lang.Object
	{
		// Folder holding the app's packaged files (Resources/, Assets/, Properties/).
		public static string AppDirectory => AppContext.BaseDirectory;

		static XElement Manifest => File.Exists (Path.Combine (AppDirectory, "Properties", "AndroidManifest.xml")) ? XElement.Load (Path.Combine (AppDirectory, "Properties", "AndroidManifest.xml")) : new XElement ("manifest");
		internal static string ManifestAttribute (string name, string fallback) => Manifest.Attributes ().FirstOrDefault (a => a.Name.LocalName == name)?.Value ?? fallback;

		public Context () { }
		/// <summary>
		/// The handle and ownership arguments are ignored here, so this makes a fresh context; in
		/// the Android binding this constructor wraps an existing Java object.
		/// </summary>
		public Context (IntPtr handle, Runtime.JniHandleOwnership transfer) { }

		/// <summary>
		/// A manifest without a package attribute gives a fixed fallback name here, while Android
		/// always reports the installed app's package.
		/// </summary>
		public string PackageName => ManifestAttribute ("package", "dalvoza.android");
		public PM.PackageManager PackageManager { get; } = new PM.PackageManager ();
		static readonly Res.Resources resources = new Res.Resources ();
		public Res.Resources Resources => resources;
		public Res.AssetManager Assets { get; } = new Res.AssetManager ();
		public ContentResolver ContentResolver { get; } = new ContentResolver ();
		public virtual Context ApplicationContext => App.Application.Context;
		public Res.Resources.Theme Theme { get; } = new Res.Resources.Theme ();

		public string GetString (int resId) => Resources.GetString (resId);
		/// <summary>
		/// Formatting goes through string.Format, so only {0}-style placeholders are filled;
		/// Android formats with Java specifiers such as %1$s, which pass through unchanged here.
		/// </summary>
		public string GetString (int resId, params Java.Lang.Object[] formatArgs) => string.Format (Resources.GetString (resId), formatArgs);

		public const string AudioService = "audio";
		public const string NotificationService = "notification";
		public const string InputMethodService = "input_method";
		public const string ConnectivityService = "connectivity";
		public const string VibratorService = "vibrator";
		public const string PowerService = "power";
		public const string WifiService = "wifi";

		// The device's services by name.
		public virtual Java.Lang.Object GetSystemService (string name)
		{
			// Only the audio, notification and input method names give a manager; connectivity,
			// vibrator, power, wifi and any other name give null here, where Android returns the
			// matching manager.
			switch (name) {
			case AudioService: return Media.AudioManager.Device;
			case NotificationService: return App.NotificationManager.Device;
			case InputMethodService: return Views.InputMethods.InputMethodManager.Device;
			default: return null;
			}
		}

		// The battery's sticky broadcast answers at once (a stand-in device is on full charge); other receivers get what SendBroadcast sends.
		public virtual Intent RegisterReceiver (BroadcastReceiver receiver, IntentFilter filter)
		{
			if (filter.Action != Intent.ActionBatteryChanged) {
				lock (BroadcastReceiver.Registered)
					BroadcastReceiver.Registered.Add ((receiver, filter, this));
				return null;
			}
			return new Intent (Intent.ActionBatteryChanged).PutExtra (OS.BatteryManager.ExtraLevel, 100).PutExtra (OS.BatteryManager.ExtraScale, 100);
		}

		public virtual void UnregisterReceiver (BroadcastReceiver receiver)
		{
			lock (BroadcastReceiver.Registered)
				BroadcastReceiver.Registered.RemoveAll (r => r.receiver == receiver);
		}

		// Delivers on the UI thread to the intent's receiver class (explicit intents) or to receivers registered for its action.
		public virtual void SendBroadcast (Intent intent) => BroadcastReceiver.Deliver (this, intent);

		public virtual void StartActivity (Intent intent) => App.ActivityStack.Start (this, intent);
		public virtual ComponentName StartService (Intent intent) => App.Service.Start (this, intent);
		public virtual bool StopService (Intent intent) => App.Service.Stop (intent.TargetType);

		// Reads the attributes attrs (ids of Resource.Attribute) off a view's XML element.
		public Res.TypedArray ObtainStyledAttributes (Util.IAttributeSet set, int[] attrs)
			=> new Res.TypedArray (attrs.Select (a => (set as Views.XmlAttributeSet)?.GetAttributeValue (Res.Resources.NameOf ("Attribute", a))).ToArray ());
	}

	public class ContextWrapper : Context
	{
		public ContextWrapper () { }
		public ContextWrapper (IntPtr handle, Runtime.JniHandleOwnership transfer) { }
		/// <summary>
		/// This gives the wrapper itself, whereas Android gives the context the wrapper was built
		/// around.
		/// </summary>
		public Context BaseContext => this;
	}

	public class ContentResolver : Java.Lang.Object
	{
		/// <summary>
		/// The URI's path is opened as a local file, with no content provider involved as on
		/// Android, so a content URI works only if its path happens to name a file.
		/// </summary>
		public Stream OpenInputStream (Net.Uri uri) => File.OpenRead (uri.Path);
	}

	public class ComponentName : Java.Lang.Object
	{
		public string PackageName { get; }
		public string ClassName { get; }
		public ComponentName (string pkg, string cls) { PackageName = pkg; ClassName = cls; }
		public ComponentName (Context context, Type type) : this (context.PackageName, type.FullName) { }
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		internal static readonly List<(BroadcastReceiver receiver, IntentFilter filter, Context context)> Registered = new List<(BroadcastReceiver, IntentFilter, Context)> ();
		public abstract void OnReceive (Context context, Intent intent);

		internal static void Deliver (Context context, Intent intent)
		{
			List<BroadcastReceiver> receivers;
			lock (Registered)
				receivers = Registered.Where (r => r.filter.Action == intent.Action).Select (r => r.receiver).ToList ();
			if (intent.TargetType != null && typeof (BroadcastReceiver).IsAssignableFrom (intent.TargetType))
				receivers.Add ((BroadcastReceiver)Activator.CreateInstance (intent.TargetType));
			foreach (var r in receivers)
				OS.Looper.MainLooper.Enqueue (() => r.OnReceive (context, intent));
		}
	}

	public class IntentFilter : Java.Lang.Object
	{
		public string Action { get; }
		public IntentFilter (string action) { Action = action; }
	}

	[Flags]
	public enum ActivityFlags { NewTask = 0x10000000, ClearTop = 0x4000000, SingleTop = 0x20000000, ReorderToFront = 0x20000, NoHistory = 0x40000000, ClearTask = 0x8000 }

	public class Intent : Java.Lang.Object, OS.IParcelable
	{
		public const string ActionBatteryChanged = "android.intent.action.BATTERY_CHANGED";
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionSend = "android.intent.action.SEND";
		public const string ActionGetContent = "android.intent.action.GET_CONTENT";
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
		public const string CategoryDefault = "android.intent.category.DEFAULT";
		public const string CategoryLauncher = "android.intent.category.LAUNCHER";
		public const string ExtraInitialIntents = "android.intent.extra.INITIAL_INTENTS";
		public const string ExtraIntent = "android.intent.extra.INTENT";
		public const string ExtraTitle = "android.intent.extra.TITLE";
		public const string ExtraText = "android.intent.extra.TEXT";

		OS.Bundle extras;
		public string Action { get; set; }
		public Net.Uri Data { get; set; }
		public string Type { get; set; }
		public string Package { get; set; }
		public ComponentName Component { get; set; }
		public ActivityFlags Flags { get; set; }
		public List<string> Categories { get; } = new List<string> ();
		public OS.Bundle Extras => extras;
		// The class an explicit intent names.
		internal Type TargetType { get; set; }

		public Intent () { }
		public Intent (string action) { Action = action; }
		public Intent (string action, Net.Uri uri) { Action = action; Data = uri; }
		public Intent (Context packageContext, Type type) { SetClass (packageContext, type); }
		public Intent (Intent o)
		{
			Action = o.Action; Data = o.Data; Type = o.Type; Package = o.Package; Component = o.Component; Flags = o.Flags; TargetType = o.TargetType;
			Categories.AddRange (o.Categories);
			if (o.extras != null)
				extras = new OS.Bundle (o.extras);
		}

		OS.Bundle Bag => extras ??= new OS.Bundle ();
		Intent Put (string name, object value) { Bag.Values[name] = value; return this; }
		public Intent PutExtra (string name, int value) => Put (name, value);
		public Intent PutExtra (string name, long value) => Put (name, value);
		public Intent PutExtra (string name, bool value) => Put (name, value);
		public Intent PutExtra (string name, string value) => Put (name, value);
		public Intent PutExtra (string name, string[] value) => Put (name, value);
		public Intent PutExtra (string name, OS.IParcelable value) => Put (name, value);
		public Intent PutExtra (string name, OS.IParcelable[] value) => Put (name, value);
		public Intent PutExtras (OS.Bundle bundle) { Bag.PutAll (bundle); return this; }

		public bool HasExtra (string name) => extras != null && extras.ContainsKey (name);
		public int GetIntExtra (string name, int defaultValue) => extras == null ? defaultValue : extras.GetInt (name, defaultValue);
		public string GetStringExtra (string name) => extras?.GetString (name);

		public Intent AddFlags (ActivityFlags flags) { Flags |= flags; return this; }
		public Intent SetFlags (ActivityFlags flags) { Flags = flags; return this; }
		public Intent AddCategory (string category) { Categories.Add (category); return this; }
		public Intent SetAction (string action) { Action = action; return this; }
		public Intent SetType (string type) { Type = type; return this; }
		public Intent SetData (Net.Uri data) { Data = data; return this; }
		public Intent SetPackage (string packageName) { Package = packageName; return this; }
		public Intent SetComponent (ComponentName component)
		{
			Component = component;
			TargetType = AppDomain.CurrentDomain.GetAssemblies ().Select (a => a.GetType (component.ClassName, false)).FirstOrDefault (t => t != null);
			return this;
		}
		public Intent SetClass (Context packageContext, Type type) { TargetType = type; Component = new ComponentName (packageContext?.PackageName, type.FullName); return this; }

		public static Intent CreateChooser (Intent target, string title)
			=> new Intent (ActionChooser).PutExtra (ExtraIntent, target).PutExtra (ExtraTitle, title);

		public override string ToString () => "Intent { " + (Action != null ? "act=" + Action + " " : "") + (Data != null ? "dat=" + Data + " " : "") + (TargetType != null ? "cmp=" + TargetType.Name + " " : "") + (extras != null ? "extras=" + extras : "") + "}";
	}

	public interface IDialogInterface
	{
		void Cancel ();
		void Dismiss ();
	}

	public interface IDialogInterfaceOnDismissListener { void OnDismiss (IDialogInterface dialog); }
	public interface IDialogInterfaceOnCancelListener { void OnCancel (IDialogInterface dialog); }
	public interface IDialogInterfaceOnClickListener { void OnClick (IDialogInterface dialog, int which); }

	public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs (int which) { Which = which; }
		public int Which { get; }
	}
}

namespace Android.Content.PM
{
	public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
	public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
	[Flags] public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400, KeyboardHidden = 0x20, Locale = 0x4 }
	[Flags] public enum PackageInfoFlags { Activities = 1, MatchDefaultOnly = 0x10000 }

	public class PackageInfo : Java.Lang.Object
	{
		public string VersionName;
		public int VersionCode;
	}

	public class ActivityInfo : Java.Lang.Object
	{
		public string Name;
		public string PackageName;
	}

	public class ResolveInfo : Java.Lang.Object
	{
		public ActivityInfo ActivityInfo;
	}

	public class PackageManager : Java.Lang.Object
	{
		public const string FeatureCamera = "android.hardware.camera";
		public const string FeatureCameraAny = "android.hardware.camera.any";

		public PackageInfo GetPackageInfo (string packageName, int flags) => GetPackageInfo (packageName, (PackageInfoFlags)flags);
		public PackageInfo GetPackageInfo (string packageName, PackageInfoFlags flags)
		{
			// The package name and flags are ignored and this app's manifest values are always
			// given; Android throws NameNotFoundException for a package that is not installed.
			int.TryParse (Context.ManifestAttribute ("versionCode", "0"), out var code);
			return new PackageInfo { VersionName = Context.ManifestAttribute ("versionName", "1.0.0"), VersionCode = code };
		}

		// The stand-in device has no camera.
		public bool HasSystemFeature (string name) => false;

		// Only the app's own activities are installed: an explicit intent resolves to its class.
		public IList<ResolveInfo> QueryIntentActivities (Intent intent, PackageInfoFlags flags)
		{
			var list = new List<ResolveInfo> ();
			if (intent.TargetType != null && typeof (App.Activity).IsAssignableFrom (intent.TargetType))
				list.Add (new ResolveInfo { ActivityInfo = new ActivityInfo { Name = intent.TargetType.FullName, PackageName = intent.Component?.PackageName } });
			return list;
		}
	}
}

namespace Android.Content.Res
{
	public class AssetManager : Java.Lang.Object
	{
		public Stream Open (string fileName) => File.OpenRead (Path.Combine (Context.AppDirectory, "Assets", fileName));
	}

	public class Configuration : Java.Lang.Object
	{
		public Java.Util.Locale Locale { get; set; }
	}

	public class ColorStateList : Java.Lang.Object
	{
		public Graphics.Color DefaultColor { get; }
		public ColorStateList (Graphics.Color color) { DefaultColor = color; }
		public static ColorStateList ValueOf (Graphics.Color color) => new ColorStateList (color);
	}

	// Values read off a view's XML attributes or a theme, by index.
	public class TypedArray : Java.Lang.Object
	{
		readonly string[] values;
		internal TypedArray (string[] values) { this.values = values; }
		public int Length () => values.Length;
		public bool HasValue (int index) => values[index] != null;
		public string GetString (int index) => values[index];
		public bool GetBoolean (int index, bool defValue) => bool.TryParse (values[index], out var b) ? b : defValue;
		public int GetInt (int index, int defValue) => int.TryParse (values[index], out var i) ? i : defValue;
		public float GetDimension (int index, float defValue) => values[index] == null ? defValue : Resources.ParseDimension (values[index]);
		/// <summary>
		/// Nothing happens here; on Android a recycled array goes back to a pool and must not be
		/// used again.
		/// </summary>
		public void Recycle () { }
	}

	public class Resources : Java.Lang.Object
	{
		static readonly Dictionary<string, string> kindAliases = new Dictionary<string, string> (StringComparer.OrdinalIgnoreCase) { ["dimen"] = "Dimension", ["attr"] = "Attribute" };
		static readonly Dictionary<string, Type> kinds = new Dictionary<string, Type> (StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, XElement> xml = new Dictionary<string, XElement> ();

		// The app's generated Resource class nests one class per kind (String, Id, Layout…) holding const ids.
		static Type Kind (string kind)
		{
			kind = kindAliases.TryGetValue (kind, out var k) ? k : kind;
			lock (kinds) {
				if (kinds.TryGetValue (kind, out var found) && found != null)
					return found;
				return kinds[kind] = AppDomain.CurrentDomain.GetAssemblies ().Where (a => !a.IsDynamic && a != typeof (Resources).Assembly)
					.SelectMany (a => { try { return a.GetTypes (); } catch { return new Type[0]; } })
					.FirstOrDefault (t => t.DeclaringType != null && t.DeclaringType.Name == "Resource" && t.Name.Equals (kind, StringComparison.OrdinalIgnoreCase));
			}
		}

		// The name of resource id of a kind (class name in the app's Resource: Layout, Id, String…), or null.
		public static string NameOf (string kind, int id)
			=> Kind (kind)?.GetFields ().FirstOrDefault (f => f.IsLiteral && f.FieldType == typeof (int) && (int)f.GetRawConstantValue () == id)?.Name;

		// The id of a named resource of a kind, or 0.
		public static int IdOf (string kind, string name)
		{
			var field = Kind (kind)?.GetField (name);
			return field == null || !field.IsLiteral ? 0 : (int)field.GetRawConstantValue ();
		}

		// A file of the app's Resources folder, loaded once.
		internal static XElement Xml (string folder, string name)
		{
			var path = Path.Combine (Context.AppDirectory, "Resources", folder, name + ".xml");
			lock (xml) {
				if (!xml.TryGetValue (path, out var doc))
					xml[path] = doc = File.Exists (path) ? XElement.Load (path) : null;
				return doc;
			}
		}

		static XElement Value (string tag, string name)
			=> Directory.Exists (Path.Combine (Context.AppDirectory, "Resources", "values"))
				? Directory.GetFiles (Path.Combine (Context.AppDirectory, "Resources", "values"), "*.xml").OrderBy (f => f)
					.SelectMany (f => Xml ("values", Path.GetFileNameWithoutExtension (f)).Elements (tag)).FirstOrDefault (e => (string)e.Attribute ("name") == name)
				: null;

		XElement Value (string kind, string tag, int id)
		{
			var name = NameOf (kind, id);
			if (name == null)
				throw new NotFoundException (kind + " resource ID #0x" + id.ToString ("x"));
			return Value (tag, name) ?? Value (tag, name.Replace ('_', '.')) ?? throw new NotFoundException (kind + " resource " + name);
		}

		public Util.DisplayMetrics DisplayMetrics { get; } = new Util.DisplayMetrics ();
		public Configuration Configuration { get; private set; } = new Configuration { Locale = Java.Util.Locale.Default };

		/// <summary>
		/// The metrics argument is ignored, and a locale in the configuration also becomes
		/// Java.Util.Locale.Default, which Android's UpdateConfiguration does not change.
		/// </summary>
		public void UpdateConfiguration (Configuration config, Util.DisplayMetrics metrics)
		{
			Configuration = config;
			if (config.Locale != null)
				Java.Util.Locale.Default = config.Locale;
		}

		/// <summary>
		/// Only a bare name is looked up and defPackage is ignored; Android also accepts a full
		/// "package:type/name" string.
		/// </summary>
		public int GetIdentifier (string name, string defType, string defPackage) => IdOf (defType, name);

		public string GetString (int id) => Unescape (Value ("String", "string", id).Value);
		public string GetString (int id, params Java.Lang.Object[] formatArgs) => string.Format (GetString (id), formatArgs);
		public string[] GetStringArray (int id) => Value ("Array", "string-array", id).Elements ("item").Select (e => Unescape (e.Value)).ToArray ();
		public Java.Lang.ICharSequence GetText (int id) => new Java.Lang.String (GetString (id));

		static string Unescape (string s) => s.Replace ("\\'", "'").Replace ("\\\"", "\"").Replace ("\\n", "\n");

		public Graphics.Color GetColor (int id) => Graphics.Color.ParseColor (Value ("Color", "color", id).Value.Trim ());
		public float GetDimension (int id) => ParseDimension (Value ("Dimension", "dimen", id).Value);
		public int GetDimensionPixelSize (int id) => (int)Math.Round (GetDimension (id));

		// Drawables are placeholders: a layer list keeps its layer ids, a shape is a gradient drawable.
		public Graphics.Drawables.Drawable GetDrawable (int id)
		{
			var name = NameOf ("Drawable", id) ?? NameOf ("Mipmap", id) ?? throw new NotFoundException ("Drawable resource ID #0x" + id.ToString ("x"));
			var root = Xml ("drawable", name) ?? Xml ("mipmap", name);
			Graphics.Drawables.Drawable d;
			if (root?.Name.LocalName == "layer-list")
				d = new Graphics.Drawables.LayerDrawable (root.Elements ("item").Select (i => (Views.LayoutInflater.IdAttribute (i), (Graphics.Drawables.Drawable)new Graphics.Drawables.GradientDrawable ())).ToArray ());
			else if (root?.Name.LocalName == "shape")
				d = new Graphics.Drawables.GradientDrawable ();
			else
				d = new Graphics.Drawables.Drawable ();
			d.ResourceId = id;
			return d;
		}

		// A dimension in pixels: dp and sp scale by the display's density.
		internal static float ParseDimension (string value)
		{
			value = value.Trim ();
			var unit = new string (value.SkipWhile (c => char.IsDigit (c) || c == '.' || c == '-').ToArray ());
			var number = float.Parse (value.Substring (0, value.Length - unit.Length), CultureInfo.InvariantCulture);
			// sp is scaled by density alone, with no font scale, and pt, in and mm are taken as
			// plain pixels; Android converts them by the display's dpi. For example, "16sp" at
			// density 2 gives 32, and "10mm" gives 10.
			return unit == "dp" || unit == "dip" || unit == "sp" ? number * Util.DisplayMetrics.DeviceDensity : number;
		}

		public class Theme : Java.Lang.Object
		{
			// Reads the attributes from the app's theme styles (Resources/values/styles.xml).
			public TypedArray ObtainStyledAttributes (int[] attrs)
				=> new TypedArray (attrs.Select (a => NameOf ("Attribute", a)).Select (n => n == null ? null : Directory.Exists (Path.Combine (Context.AppDirectory, "Resources", "values"))
					? Directory.GetFiles (Path.Combine (Context.AppDirectory, "Resources", "values"), "*.xml").SelectMany (f => Xml ("values", Path.GetFileNameWithoutExtension (f)).Elements ("style"))
						.SelectMany (s => s.Elements ("item")).FirstOrDefault (i => (string)i.Attribute ("name") == n || (string)i.Attribute ("name") == "android:" + n)?.Value
					: null).ToArray ());
		}

		public class NotFoundException : Exception
		{
			public NotFoundException (string message) : base (message) { }
		}
	}

}
