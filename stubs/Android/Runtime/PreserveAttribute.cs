// Stands in for Xamarin's Android.Runtime.PreserveAttribute, which keeps members from the linker; nothing is linked here.
namespace Android.Runtime
{
	[System.AttributeUsage (System.AttributeTargets.All)]
	public sealed class PreserveAttribute : System.Attribute
	{
		public bool AllMembers;
	}
}
