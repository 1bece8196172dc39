// Stands in for Android.Runtime's JNI plumbing: handle ownership and binding attributes, which mean nothing without a JVM.
namespace Android.Runtime
{
	public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

	[System.AttributeUsage (System.AttributeTargets.Parameter | System.AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : System.Attribute { }

	[System.AttributeUsage (System.AttributeTargets.All)]
	public sealed class RegisterAttribute : System.Attribute
	{
		public RegisterAttribute (string name) { }
	}

	public static class Extensions
	{
		public static T JavaCast<T> (this Java.Lang.Object instance) where T : class => instance as T;
	}
}
