using System;
using System.Collections.Specialized;
using Dratavo.Cerium;
using Dratavo.ClientService.Models;
using Dratavo.CloudServices.Models;
using Newtonsoft.Json;

namespace Dratavo.ReportingService.RestClient
{
	/// <summary>
	/// Client for the reporting service's usage profile methods
	/// </summary>
	public class ReportingServiceRestClient : CeriumRestClient<ReportingServiceRestClient>
	{
		/// <summary>
		/// Singleton instance of <see cref="Dratavo.ReportingService.RestClient.ReportingServiceRestClient"/>
		/// </summary>
		public static readonly ReportingServiceRestClient Instance;

		private static string _authTokenJson;

		/// <summary>
		/// Static constructor for <see cref="Dratavo.ReportingService.RestClient.ReportingServiceRestClient"/>.
		/// </summary>
		static ReportingServiceRestClient()
		{
			Instance = new ReportingServiceRestClient();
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
		protected ReportingServiceRestClient()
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

		public bool SaveUsageProfile(UsageProfile usageProfile)
		{
			if (string.IsNullOrEmpty(_authTokenJson))
				throw new Exception("You must be logged in to submit a usage profile!");

			return Post<UsageProfile, bool>(usageProfile, "SaveUsageProfile");
		}
	}
}
