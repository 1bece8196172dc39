using System;
using System.Diagnostics;

namespace Common
{
	/// <summary>Logs how long the block it wraps took, when disposed.</summary>
	public sealed class SimpleTimer : IDisposable
	{
		readonly Stopwatch watch = Stopwatch.StartNew ();
		readonly string description;

		public SimpleTimer (string description)
		{
			this.description = description;
		}

		public void Dispose ()
		{
			watch.Stop ();
			MobileLogger.Info (description + ": " + watch.ElapsedMilliseconds + " ms");
		}
	}
}
