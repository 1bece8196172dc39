using System;

using Android.Text;
using System.Threading;

namespace Common
{
	public static class TaskFactorySafeBackgroundExtension
	{	    /// <summary> Starts the action on a threadpool thread </summary>
	    public static Tuple<System.Threading.Tasks.Task, int> StartNewBackgroundSafe (this System.Threading.Tasks.TaskFactory factory, Action task)
    	{
        	return new Tuple<System.Threading.Tasks.Task, int>(factory.StartNew(task), 0);
    	}
	}

	public static class LockAndWait
	{   /// <summary>Requests exclusive access to specified locker, then waits for the ManualResetEvent to signal and resets it </summary>
	    /// <param name='locker'>object to lock on</param>
	    /// <param name='waitHandler'>ManualResetEvent to wait on</param>
	    /// <param name='durationMs'>Acquire waits for ManualResetEvent to be signaled for specified ms before continuing, defaults to -1 (wait forever)</param>
	    public static void Acquire(object locker, System.Threading.ManualResetEvent waitHandler, int durationMs = -1)
    	{
        	// guard against null locker object and null event reference
        	if (locker == null) locker = new object();
        	if (waitHandler == null) waitHandler = new System.Threading.ManualResetEvent(true);

        	// take the lock, then wait for the event
        	lock (locker)
        	{
            	waitHandler.WaitOne(durationMs >= 0 ? durationMs : System.Threading.Timeout.Infinite);
            	waitHandler.Reset();
        	}
    	}
	}
}
