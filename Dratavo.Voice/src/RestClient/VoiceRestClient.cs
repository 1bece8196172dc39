using Dratavo.CloudServices.Models;
using Dratavo.Cerium;
using Newtonsoft.Json;
using System;
using System.Collections.Specialized;

namespace Dratavo.Voice.RestClient
{
	/// <summary>
	/// A static client class for communicating with the voice cloud service.
	/// </summary>
	public class VoiceRestClient : CeriumRestClient<VoiceRestClient>
	{
		private static string _authTokenJson = null;
		public readonly static VoiceRestClient Instance;

		static VoiceRestClient()
		{
			// Setup the client's default configuration
			Instance = new VoiceRestClient();
			Configuration.TimeoutSeconds = 5;
			Configuration.UserAgent = "Brightwave/1.0";
		}

		/// <summary>
		/// Sets the user's authentication token that is used on all protected requests.
		/// </summary>
		/// <param name="userID">The ID of the user to which this token belongs.</param>
		/// <param name="token">The unique, salted authentication token to use.</param>
		public static void SetAuthToken(int userID, string token)
		{
			var tokenModel = new AuthenticationToken
			{
				UserID = userID,
				Token = token
			};
			_authTokenJson = JsonConvert.SerializeObject(tokenModel);
		}

		public static void Initialize(string serviceBaseUrl)
		{
			if (!serviceBaseUrl.EndsWith("/"))
			{
				serviceBaseUrl += "/";
			}
			ServiceBaseUrl = serviceBaseUrl;
		}

		private VoiceRestClient()
		{
			// Hide the default constructor so that this class becomes a pseudo static class.
		}

		/// <summary>
		/// Gets any additional, custom HTTP headers to send with all requests.
		/// </summary>
		/// <returns>A collection of name-value pairs that contain header info to send with all requests.</returns>
		protected override NameValueCollection GetCustomHeaders()
		{
			if (String.IsNullOrEmpty(_authTokenJson))
			{
				throw(new InvalidOperationException("You must first supply a valid auth token by calling the SetAuthToken method."));
			}
			NameValueCollection headers = new NameValueCollection();
			headers.Add("AuthenticationToken", _authTokenJson);
			return headers;
		}
	}
}
