/*
 * Posts an issue report as JSON to the ReportIssue endpoint of the configured bug reporting
 * service, blocking until the response arrives. It returns true only on a success status, logging
 * the status code otherwise. Any exception is logged as a warning and returns false.
 */
using System;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;

namespace Common
{
	/// <summary>Sends feedback and bug reports, with the user (if signed in) and a summary of the device, to the bug reporting service.</summary>
	public static class BugReportHelper
	{
		public static bool ReportIssue (IssueType type, string description)
		{
			using (new SimpleTimer ("BugReportHelper->ReportIssue()")) {
				try {
					// With no client service session, session stays null and the report carries
					// UserID 0.
					var session = Radium.LoginService.ClientServiceSession?.Session;
					var report = JsonConvert.SerializeObject (new {
						IssueType = type,
						Description = description,
						UserID = session?.UserID ?? 0,
						Username = Radium.Username,
						ClientVersion = Radium.ClientVersion,
						System = SystemHelper.GetSummary ()
					});
					// The path is appended to the configured URL with no separator added, so the
					// base URL has to supply one.
					using (var client = new HttpClient (new ModernHttpClient.NativeMessageHandler ()))
					using (var result = client.PostAsync (ConfigurationManager.CurrentConfiguration.BugReportingServiceUrl + "ReportIssue", new StringContent (report, Encoding.UTF8, "application/json")).Result) {
						if (!result.IsSuccessStatusCode)
							MobileLogger.Warn ("BugReportHelper->ReportIssue() failed. Status: " + result.StatusCode);
						return result.IsSuccessStatusCode;
					}
				} catch (Exception ex) {
					MobileLogger.Warn ("BugReportHelper->ReportIssue() raised an exception.", ex);
					return false;
				}
			}
		}
	}
}
