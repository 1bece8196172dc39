// Stands in for Java.Lang.JavaSystem (java.lang.System): system properties of the machine it runs on.
namespace Java.Lang
{
	public static class JavaSystem
	{
		public static string GetProperty (string key)
			=> key == "os.arch" ? System.Runtime.InteropServices.RuntimeInformation.OSArchitecture.ToString ().ToLowerInvariant () : null;
	}
}
