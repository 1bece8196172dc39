using System;
using System.Collections.Specialized;
using Dratavo.Cerium;
using Dratavo.ClientService.Models;
using Dratavo.CloudServices.Models;
using Newtonsoft.Json;

namespace Dratavo.ReportingService.RestClient
{
	/// <summary>
	/// Client for the reporting service's user abuse methods
	/// </summary>
	public class UserReportingServiceRestClient : CeriumRestClient<UserReportingServiceRestClient>
	{
		/// <summary>
		/// Singleton instance of <see cref="Dratavo.ReportingService.RestClient.UserReportingServiceRestClient"/>
		/// </summary>
		public static readonly UserReportingServiceRestClient Instance;

		private static string _authTokenJson;

		/// <summary>
		/// Static constructor for <see cref="Dratavo.ReportingService.RestClient.UserReportingServiceRestClient"/>.
		/// </summary>
		static UserReportingServiceRestClient()
		{
			Instance = new UserReportingServiceRestClient();
			Configuration.TimeoutSeconds = 10;
			Configuration.UserAgent = "Dratavo/1.0";
		}

		/// <summary>
		/// Sets the service base url used by the client, ending it with a slash.
		/// </summary>
		public static void Initialize(string serviceBaseUrl)
		{
			if (!serviceBaseUrl.EndsWith("/"))
			{
				serviceBaseUrl += "/";
			}
			ServiceBaseUrl = serviceBaseUrl;
		}

		/// <summary>
		/// Use <see cref="Instance"/> to access the client.
		/// </summary>
		protected UserReportingServiceRestClient()
		{

		}

		public static void SetAuthToken(int userID, string token)
		{
			var authToken = new AuthenticationToken
			{
				UserID = userID,
				Token = token,
			};

			_authTokenJson = JsonConvert.SerializeObject(authToken);
		}

		protected override NameValueCollection GetCustomHeaders()
		{
			return string.IsNullOrEmpty(_authTokenJson) ? new NameValueCollection() : new NameValueCollection { { "AuthenticationToken", _authTokenJson } };
		}

		#region Reporting related
		#region User abuse

		/// <summary>
		/// Creates a new user abuse report
		/// </summary>
		public UserAbuseReportResponse ReportUserAbuse(UserAbuseReportRequest report)
		{
			if (string.IsNullOrEmpty(_authTokenJson))
				throw new Exception("You must be logged in to submit a usage profile!");

			return Post<UserAbuseReportRequest, UserAbuseReportResponse>(report, "ReportUserAbuse");
		}

		#endregion
		#endregion
	}
}
