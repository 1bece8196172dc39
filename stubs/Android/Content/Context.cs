// Stands in for Android.Content.Context: package info from the app's manifest, string resources from Resources/values/strings.xml, assets, sticky broadcasts and system services.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Android.Content
{
	public class Context
	{
		/// <summary>Folder holding the app's packaged files (Resources/, Assets/, Properties/).</summary>
		public static string AppDirectory => AppContext.BaseDirectory;

		static XElement Manifest => File.Exists (Path.Combine (AppDirectory, "Properties", "AndroidManifest.xml")) ? XElement.Load (Path.Combine (AppDirectory, "Properties", "AndroidManifest.xml")) : new XElement ("manifest");
		internal static string ManifestAttribute (string name, string fallback) => Manifest.Attributes ().FirstOrDefault (a => a.Name.LocalName == name)?.Value ?? fallback;

		public string PackageName => ManifestAttribute ("package", "dalvoza.android");
		public PM.PackageManager PackageManager { get; } = new PM.PackageManager ();
		public Res.Resources Resources { get; } = new Res.Resources ();
		public Res.AssetManager Assets { get; } = new Res.AssetManager ();

		public string GetString (int resId) => Resources.GetString (resId);

		public const string AudioService = "audio";

		/// <summary>The device's services by name; only audio is known.</summary>
		public virtual object GetSystemService (string name) => name == AudioService ? Media.AudioManager.Device : null;

		/// <summary>Only the battery's sticky broadcast is known; a stand-in device is always on full charge.</summary>
		public virtual Intent RegisterReceiver (BroadcastReceiver receiver, IntentFilter filter)
		{
			if (filter.Action != Intent.ActionBatteryChanged)
				return null;
			return new Intent (Intent.ActionBatteryChanged).PutExtra (OS.BatteryManager.ExtraLevel, 100).PutExtra (OS.BatteryManager.ExtraScale, 100);
		}
	}

	public abstract class BroadcastReceiver
	{
	}

	public class IntentFilter
	{
		public string Action { get; }
		public IntentFilter (string action) { Action = action; }
	}

	public class Intent
	{
		public const string ActionBatteryChanged = "android.intent.action.BATTERY_CHANGED";
		readonly System.Collections.Generic.Dictionary<string, object> extras = new System.Collections.Generic.Dictionary<string, object> ();

		public string Action { get; set; }
		public Intent (string action) { Action = action; }

		public Intent PutExtra (string name, int value) { extras[name] = value; return this; }
		public int GetIntExtra (string name, int defaultValue) => extras.TryGetValue (name, out var v) && v is int i ? i : defaultValue;
	}
}

namespace Android.Content.PM
{
	public class PackageInfo
	{
		public string VersionName;
		public int VersionCode;
	}

	public class PackageManager
	{
		public PackageInfo GetPackageInfo (string packageName, int flags)
		{
			int.TryParse (Context.ManifestAttribute ("versionCode", "0"), out var code);
			return new PackageInfo { VersionName = Context.ManifestAttribute ("versionName", "1.0.0"), VersionCode = code };
		}
	}
}

namespace Android.Content.Res
{
	public class AssetManager
	{
		public Stream Open (string fileName) => File.OpenRead (Path.Combine (Context.AppDirectory, "Assets", fileName));
	}

	public class Resources
	{
		/// <summary>The app's generated Resource class nests one class per kind (String, Id, Layout…) holding const ids.</summary>
		static Type Kind (string kind) => AppDomain.CurrentDomain.GetAssemblies ().Where (a => !a.IsDynamic)
			.SelectMany (a => { try { return a.GetTypes (); } catch { return new Type[0]; } })
			.FirstOrDefault (t => t.DeclaringType != null && t.DeclaringType.Name == "Resource" && t.Name.Equals (kind, StringComparison.OrdinalIgnoreCase));

		public int GetIdentifier (string name, string defType, string defPackage)
		{
			var field = Kind (defType)?.GetField (name);
			return field == null ? 0 : (int)field.GetRawConstantValue ();
		}

		public string GetString (int id)
		{
			var field = Kind ("String")?.GetFields ().FirstOrDefault (f => f.IsLiteral && (int)f.GetRawConstantValue () == id);
			if (field == null)
				throw new NotFoundException ("String resource ID #0x" + id.ToString ("x"));
			var value = XElement.Load (Path.Combine (Context.AppDirectory, "Resources", "values", "strings.xml")).Elements ("string").FirstOrDefault (e => (string)e.Attribute ("name") == field.Name);
			if (value == null)
				throw new NotFoundException ("String resource " + field.Name);
			return value.Value.Replace ("\\'", "'").Replace ("\\\"", "\"").Replace ("\\n", "\n");
		}

		public class NotFoundException : Exception
		{
			public NotFoundException (string message) : base (message) { }
		}
	}
}
