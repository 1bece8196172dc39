// Stands in for Android.OS.Process: thread priorities map onto .NET's.
namespace Android.OS
{
	public static class Process
	{
		public static void SetThreadPriority (ThreadPriority priority)
			=> System.Threading.Thread.CurrentThread.Priority = priority < 0 ? System.Threading.ThreadPriority.Highest : System.Threading.ThreadPriority.Normal;
	}

	/// <summary>Linux nice values: lower runs sooner.</summary>
	public enum ThreadPriority
	{
		UrgentAudio = -19
	}
}
