// Stands in for Android.OS's bundles, binders and the UI thread (Looper/Handler): one dedicated thread running a queue of work.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Android.OS
{
	public interface IParcelable { }
	public interface IBinder { }

	class Binder : Java.Lang.Object, IBinder { }

	public class Bundle : Java.Lang.Object, IParcelable
	{
		internal readonly Dictionary<string, object> Values = new Dictionary<string, object> ();
		public Bundle () { }
		public Bundle (Bundle other) { foreach (var kv in other.Values) Values[kv.Key] = kv.Value; }

		public bool ContainsKey (string key) => Values.ContainsKey (key);
		public ICollection<string> KeySet () => Values.Keys;
		public bool IsEmpty => Values.Count == 0;
		public int Size () => Values.Count;
		public void Remove (string key) => Values.Remove (key);
		public void PutAll (Bundle other) { foreach (var kv in other.Values) Values[kv.Key] = kv.Value; }
		public object Get (string key) => Values.TryGetValue (key, out var v) ? v : null;
		T Get<T> (string key, T defaultValue) => Values.TryGetValue (key, out var v) && v is T t ? t : defaultValue;

		public void PutString (string key, string value) => Values[key] = value;
		public void PutInt (string key, int value) => Values[key] = value;
		public void PutLong (string key, long value) => Values[key] = value;
		public void PutBoolean (string key, bool value) => Values[key] = value;
		public void PutParcelable (string key, IParcelable value) => Values[key] = value;
		/// <summary>
		/// Any value's ToString is returned here, so an int stored under the key reads back as
		/// text; Android's getString gives null for a value that is not a string.
		/// </summary>
		public string GetString (string key) => Values.TryGetValue (key, out var v) ? v?.ToString () : null;
		public string GetString (string key, string defaultValue) => GetString (key) ?? defaultValue;
		public int GetInt (string key) => GetInt (key, 0);
		public int GetInt (string key, int defaultValue) => Get (key, defaultValue);
		public long GetLong (string key, long defaultValue = 0) => Get (key, defaultValue);
		public bool GetBoolean (string key) => GetBoolean (key, false);
		public bool GetBoolean (string key, bool defaultValue) => Get (key, defaultValue);
		public IParcelable GetParcelable (string key) => Get<IParcelable> (key, null);
		public override string ToString () => "Bundle[{" + string.Join (", ", Values.Select (kv => kv.Key + "=" + kv.Value)) + "}]";
	}

	// A thread with a queue of work. The main looper runs the app's UI; work posted to it runs one item at a time, in order (delayed items when due).
	public sealed class Looper : Java.Lang.Object
	{
		static Looper main;
		readonly List<(DateTime due, long seq, Action action)> queue = new List<(DateTime, long, Action)> ();
		readonly Thread thread;
		long seq;
		int busy;

		Looper (string name)
		{
			// The main looper gets a new background thread, not the process's own main thread as
			// on Android, so it does not keep the process alive.
			thread = new Thread (Loop) { IsBackground = true, Name = name };
			thread.Start ();
		}

		public static Looper MainLooper { get { lock (typeof (Looper)) return main ??= new Looper ("main"); } }
		public static Looper MyLooper () => main != null && main.IsCurrentThread ? main : null;
		public Thread Thread => thread;
		public bool IsCurrentThread => Thread.CurrentThread == thread;

		// Uncaught exceptions of posted work; the device shows them. Without a handler they end the process, as on Android.
		public static event EventHandler<Exception> UnhandledException;

		internal void Enqueue (Action action, long delayMillis = 0)
		{
			lock (queue) {
				queue.Add ((DateTime.UtcNow.AddMilliseconds (Math.Max (0, delayMillis)), seq++, action));
				Monitor.PulseAll (queue);
			}
		}

		internal bool Remove (Action action)
		{
			lock (queue)
				return queue.RemoveAll (q => q.action == action) > 0;
		}

		void Loop ()
		{
			while (true) {
				Action next;
				lock (queue) {
					while (true) {
						var now = DateTime.UtcNow;
						var ready = queue.Where (q => q.due <= now).OrderBy (q => q.due).ThenBy (q => q.seq).FirstOrDefault ();
						if (ready.action != null) {
							queue.Remove (ready);
							next = ready.action;
							busy++;
							break;
						}
						var wait = queue.Count == 0 ? Timeout.InfiniteTimeSpan : queue.Min (q => q.due) - now;
						Monitor.Wait (queue, wait < TimeSpan.Zero ? TimeSpan.Zero : wait);
					}
				}
				try {
					next ();
				} catch (Exception e) {
					if (UnhandledException == null)
						throw;
					UnhandledException (this, e);
				} finally {
					lock (queue) {
						busy--;
						Monitor.PulseAll (queue);
					}
				}
			}
		}

		// Runs the action on this looper's thread and waits for it (inline when already there); rethrows its exception.
		public void Invoke (Action action)
		{
			if (IsCurrentThread) {
				action ();
				return;
			}
			Exception error = null;
			using (var done = new ManualResetEventSlim ()) {
				Enqueue (() => { try { action (); } catch (Exception e) { error = e; } finally { done.Set (); } });
				done.Wait ();
			}
			if (error != null)
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture (error).Throw ();
		}

		public T Invoke<T> (Func<T> func)
		{
			T result = default;
			Invoke (() => { result = func (); });
			return result;
		}

		// Waits until no work is running and none is due within horizon, or until timeout; true when idle.
		public bool WaitIdle (TimeSpan timeout, TimeSpan horizon = default)
		{
			var end = DateTime.UtcNow + timeout;
			lock (queue) {
				while (busy > 0 || queue.Any (q => q.due <= DateTime.UtcNow + horizon)) {
					var left = end - DateTime.UtcNow;
					if (left <= TimeSpan.Zero)
						return false;
					Monitor.Wait (queue, left < TimeSpan.FromMilliseconds (50) ? left : TimeSpan.FromMilliseconds (50));
				}
				return true;
			}
		}
	}

	public class Handler : Java.Lang.Object
	{
		readonly Looper looper;
		readonly Dictionary<object, Action> posted = new Dictionary<object, Action> ();
		public Handler () : this (Looper.MainLooper) { }
		public Handler (Looper looper) { this.looper = looper; }
		public Looper Looper => looper;

		public bool Post (Action action) => PostDelayed (action, 0);
		public bool Post (Java.Lang.IRunnable runnable) => PostDelayed (runnable, 0);
		public bool PostDelayed (Java.Lang.IRunnable runnable, long delayMillis) => PostDelayed (runnable.Run, delayMillis, runnable);
		public bool PostDelayed (Action action, long delayMillis) => PostDelayed (action, delayMillis, action);

		bool PostDelayed (Action action, long delayMillis, object key)
		{
			Action work = null;
			work = () => { lock (posted) posted.Remove (key); action (); };
			lock (posted)
				posted[key] = work;
			looper.Enqueue (work, delayMillis);
			return true;
		}

		public void RemoveCallbacks (Java.Lang.IRunnable runnable) => Remove (runnable);
		public void RemoveCallbacks (Action action) => Remove (action);
		/// <summary>
		/// The token is ignored and all pending work of this handler is dropped; Android removes
		/// only posts with that token, or all of them when it is null.
		/// </summary>
		public void RemoveCallbacksAndMessages (Java.Lang.Object token) { lock (posted) { foreach (var w in posted.Values) looper.Remove (w); posted.Clear (); } }

		void Remove (object key)
		{
			lock (posted)
				if (posted.Remove (key, out var work))
					looper.Remove (work);
		}
	}

	public static class Environment
	{
		public static Java.IO.File ExternalStorageDirectory => new Java.IO.File (System.IO.Path.Combine (Preferences.PreferenceManager.DataDirectory, "sdcard"));
		public const string DirectoryPictures = "Pictures";
	}
}
