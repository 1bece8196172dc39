using Dratavo.Cerium;

namespace Dratavo.LoginService.RestClient
{
	public class LoginServiceRestClient : CeriumRestClient<LoginServiceRestClient>
	{
		public readonly static LoginServiceRestClient Instance;

		/// <summary>
		/// Initializes a new instance of the LoginServiceRestClient class
		/// </summary>
		protected LoginServiceRestClient() { }

		static LoginServiceRestClient()
		{
			Instance = new LoginServiceRestClient();	
			Configuration.TimeoutSeconds = 5;
			Configuration.UserAgent = "Dratavo/1.0";
		}
	}
}
