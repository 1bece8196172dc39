// Stands in for Java.Lang/IO/Util/Interop (Mono.Android): Java objects as plain .NET objects, boxed values, files, locales.
using System;
using System.Reflection;

namespace Java.Lang
{
	public interface ICharSequence { }
	public interface IRunnable { void Run (); }

	public class Object : IDisposable
	{
		public Object () { }
		public Object (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }
		/// <summary>
		/// Always IntPtr.Zero in this stub, and the constructor above ignores its arguments; in
		/// Xamarin.Android the handle is the JNI reference of the Java peer.
		/// </summary>
		public IntPtr Handle => IntPtr.Zero;
		public Class Class => new Class (GetType ());
		public void Dispose () { Dispose (true); }
		protected virtual void Dispose (bool disposing) { }

		public static implicit operator Object (int value) => new Boxed (value);
		public static implicit operator Object (long value) => new Boxed (value);
		public static implicit operator Object (bool value) => new Boxed (value);
		public static implicit operator Object (string value) => value == null ? null : new String (value);
		public static implicit operator Object (int[] value) => value == null ? null : new Boxed (value);
		public static explicit operator int (Object value) => (int)((Boxed)value).Value;
		public static explicit operator long (Object value) => Convert.ToInt64 (((Boxed)value).Value);
		public static explicit operator bool (Object value) => (bool)((Boxed)value).Value;
		public static explicit operator string (Object value) => value?.ToString ();
		public static explicit operator int[] (Object value) => (int[])((Boxed)value)?.Value;
	}

	// A .NET value carried where Java wants an object (what Xamarin's conversions produce).
	class Boxed : Object
	{
		public readonly object Value;
		public Boxed (object value) { Value = value; }
		public override string ToString () => Value.ToString ();
		public override bool Equals (object obj) => obj is Boxed b && Equals (b.Value, Value);
		public override int GetHashCode () => Value.GetHashCode ();
	}

	public class String : Object, ICharSequence
	{
		readonly string value;
		public String (string value) { this.value = value ?? ""; }
		public int Length () => value.Length;
		public override string ToString () => value;
		public override bool Equals (object obj) => obj is String s && s.value == value;
		public override int GetHashCode () => value.GetHashCode ();
	}

	public class Runnable : Object, IRunnable
	{
		readonly Action action;
		public Runnable (Action action) { this.action = action; }
		public void Run () => action ();
	}

	public class Class : Object
	{
		readonly Type type;
		public Class (Type type) { this.type = type; }
		public string Name => type.FullName;
		public string SimpleName => type.Name;

		// Looks the field up on the .NET type and its bases, public or not.
		public Reflect.Field GetDeclaredField (string name)
		{
			// Unlike Java, whose getDeclaredField looks only at the class itself, this walks up
			// through the base types.
			for (var t = type; t != null; t = t.BaseType) {
				var f = t.GetField (name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (f != null)
					return new Reflect.Field (f);
			}
			throw new NoSuchFieldException (name);
		}
	}

	public class IllegalStateException : InvalidOperationException
	{
		public IllegalStateException (string message) : base (message) { }
	}

	public class IllegalArgumentException : ArgumentException
	{
		public IllegalArgumentException (string message) : base (message) { }
	}

	public class NoSuchFieldException : System.Exception
	{
		public NoSuchFieldException (string name) : base (name) { }
	}
}

namespace Java.Lang.Reflect
{
	public class Field : Java.Lang.Object
	{
		readonly FieldInfo field;
		internal Field (FieldInfo field) { this.field = field; }
		public bool Accessible { get; set; }
		public void Set (Java.Lang.Object obj, Java.Lang.Object value)
		{
			if (!Accessible && !field.IsPublic)
				throw new FieldAccessException (field.Name);
			field.SetValue (obj, value is Java.Lang.Boxed b ? Convert.ChangeType (b.Value, field.FieldType) : value);
		}
		public Java.Lang.Object Get (Java.Lang.Object obj) => field.GetValue (obj) is object v ? v as Java.Lang.Object ?? new Java.Lang.Boxed (v) : null;
	}
}

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		public static readonly string Separator = "/";
		public string AbsolutePath { get; }
		public File (string path) { AbsolutePath = System.IO.Path.GetFullPath (path); }
		public File (File parent, string child) : this (System.IO.Path.Combine (parent.AbsolutePath, child)) { }
		/// <summary>
		/// Java's getPath returns the path as given, relative or not; here it is always the
		/// absolute form.
		/// </summary>
		public string Path => AbsolutePath;
		public string Name => System.IO.Path.GetFileName (AbsolutePath);
		public bool Exists () => System.IO.File.Exists (AbsolutePath) || System.IO.Directory.Exists (AbsolutePath);
		/// <summary>
		/// CreateDirectory makes missing parents too, so this succeeds where Java's mkdir, which
		/// needs the parent to exist, returns false.
		/// </summary>
		public bool Mkdir ()
		{
			if (Exists ())
				return false;
			System.IO.Directory.CreateDirectory (AbsolutePath);
			return true;
		}
		public override string ToString () => AbsolutePath;
	}
}

namespace Java.Util
{
	public class Date : Java.Lang.Object
	{
		public long Time { get; }
		public Date (long milliseconds) { Time = milliseconds; }
		/// <summary>
		/// Java's Date.toString puts the time zone before the year; this format has none.
		/// </summary>
		public override string ToString () => DateTimeOffset.FromUnixTimeMilliseconds (Time).LocalDateTime.ToString ("ddd MMM dd HH:mm:ss yyyy");
	}

	public class Locale : Java.Lang.Object
	{
		static Locale current;
		public string Language { get; }
		public string Country { get; }
		public Locale (string language, string country) { Language = language.ToLowerInvariant (); Country = country.ToUpperInvariant (); }
		public Locale (string language) : this (language, "") { }

		// Starts as the machine's culture; setting it sets the .NET UI culture too.
		public static Locale Default {
			get {
				if (current == null) {
					var parts = System.Globalization.CultureInfo.CurrentCulture.Name.Split ('-');
					current = new Locale (parts[0].Length > 0 ? parts[0] : "en", parts.Length > 1 ? parts[1] : "");
				}
				return current;
			}
			set {
				current = value;
				try { System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo (value.Country.Length > 0 ? value.Language + "-" + value.Country : value.Language); } catch (System.Globalization.CultureNotFoundException) { }
			}
		}
		public override string ToString () => Country.Length > 0 ? Language + "_" + Country : Language;
	}
}

namespace Java.Interop
{
	[AttributeUsage (AttributeTargets.Method)]
	public sealed class ExportAttribute : Attribute
	{
		public ExportAttribute () { }
		public ExportAttribute (string name) { }
	}
}
