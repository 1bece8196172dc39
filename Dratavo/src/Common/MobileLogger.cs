using System;
using Dratavo.Logging;
using Dratavo.ServiceClients;

namespace Common
{
	/// <summary>
	/// The app's log: writes through Dratavo.Logging.Logger, and is the service clients' log provider.
	/// An entry marked for reporting is written as an error whatever its level.
	/// </summary>
	public class MobileLogger : IServicesLogProvider
	{
		static bool initialized;

		public static void Initialize ()
		{
			if (initialized)
				return;
			initialized = true;
			Info ("MobileLogger->Initialize(): logging started.");
		}

		public static void Info (string message, object data = null)
		{
			if (data is Exception ex)
				Logger.Info (ex, message);
			else
				Logger.Info (message, data);
		}

		public static void Warn (string message, object data = null)
		{
			if (data is Exception ex)
				Logger.Warn (ex, message);
			else
				Logger.Warn (message, data);
		}

		public static void Error (string message, object data = null, bool report = false)
		{
			if (data is Exception ex)
				Logger.Error (ex, report ? "[reported] " + message : message);
			else
				Logger.Error (report ? "[reported] " + message : message, data);
		}

		void IServicesLogProvider.Info (string message) => Info (message);
		void IServicesLogProvider.Error (Exception ex, string message) => Error (message, ex);
		void IServicesLogProvider.Warn (string message) => Warn (message);
		void IServicesLogProvider.Warn (Exception ex, string message) => Warn (message, ex);
	}
}
