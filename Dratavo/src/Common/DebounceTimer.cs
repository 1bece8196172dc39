using System;
using System.Threading;

namespace Common
{
	/// <summary>Runs only the last action started within its delay, once the delay has passed without another start.</summary>
	public class DebounceTimer
	{
		Timer timer;
		readonly object timerLock = new object ();

		public void Start (Action action, int milliseconds)
		{
			lock (timerLock) {
				timer?.Dispose ();
				timer = new Timer (_ => {
					try {
						action ();
					} catch (Exception ex) {
						MobileLogger.Error ("DebounceTimer->Start() action raised an exception.", ex);
					}
				}, null, milliseconds, Timeout.Infinite);
			}
		}
	}
}
