using System;

namespace Common
{
	/// <summary>
	/// Runs one service call, logging its outcome. A call that throws counts as failed and, while
	/// <see cref="ShouldRaiseFailedEvents"/> is set, raises <see cref="RequestFailed"/>.
	/// </summary>
	public static class Invoker
	{
		public static event EventHandler RequestFailed;
		public static bool ShouldRaiseFailedEvents = true;

		public static bool TryServiceInvoke (object caller, string name, ServiceInvoke<string, bool> call)
		{
			var description = (caller == null ? "" : caller.GetType ().Name + "->") + name + "()";
			try {
				using (new SimpleTimer (description)) {
					string status;
					var success = call (out status);
					MobileLogger.Info (description + " " + (success ? "succeeded" : "failed") + ". Status: " + status);
					return success;
				}
			} catch (Exception ex) {
				MobileLogger.Error (description + " raised an exception.", ex);
				if (ShouldRaiseFailedEvents)
					RequestFailed?.Invoke (caller, EventArgs.Empty);
				return false;
			}
		}
	}
}
