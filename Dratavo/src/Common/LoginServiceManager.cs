/*
 * Keeps the user signed in to a login service over JSON POST actions, and stores the username,
 * password and last good session as preference keys through FileManager. Initialize uses a cached
 * session when there is one, reading it lazily from the stored JSON. Otherwise it posts Login with
 * the stored credentials and caches the answer only when it carries Success and a session.
 * Changing the credentials drops the cached session, and Logout clears everything locally before
 * telling the service. Every service call catches its own exceptions, logs a warning and reports
 * failure, so callers get false instead of an exception.
 */
using System;
using Dratavo.Cerium;
using Dratavo.LoginService.RestClient;
using Dratavo.ServiceClients.Contracts;
using Newtonsoft.Json;

namespace Common
{
	public enum LoginStatus { Success, InvalidPassword, UnknownUsername }

	public enum RegisterStatus { Success, GeneralError, EmailInUse, InvalidPassword, InvalidUsername, UsernameInUse }

	public class LoginSession
	{
		public int UserID { get; set; }
		public string Token { get; set; }
	}

	public class LoginResponse
	{
		public LoginStatus Status { get; set; }
		public LoginSession Session { get; set; }
	}

	public class RegisterResponse
	{
		public RegisterStatus Status { get; set; }
	}

	/// <summary>
	/// Signs the user in to the login service (the configuration's ClientServiceUrl) and keeps the
	/// credentials and the session it gives in the app's preferences. Each call is a JSON POST to
	/// the service url followed by its action: Login, Register, CheckUsername, Logout.
	/// </summary>
	public class LoginServiceManager
	{
		const string UsernameKey = "radium-username";
		const string PasswordKey = "radium-password";
		const string SessionKey = "radium-clientservicesession";

		class Client : LoginServiceRestClient
		{
			public Client (string url) { Url = url; }
			/// <summary>
			/// The action name is appended to this base, so a missing trailing slash is added here.
			/// For example, a url ending in "api" becomes "api/", and Login then posts to
			/// "api/Login".
			/// </summary>
			public string Url { set { ServiceBaseUrl = value.EndsWith ("/") ? value : value + "/"; } }
			public TResponse Call<TRequest, TResponse> (string action, TRequest request) => Post<TRequest, TResponse> (request, action);
		}

		readonly Client client;
		/// <summary>
		/// The in-memory copy of the stored session. Null means either not read yet or signed out.
		/// </summary>
		LoginResponse session;

		public LoginServiceManager (string url, int timeoutSeconds)
		{
			client = new Client (url);
			// This timeout sits on the shared static configuration for LoginServiceRestClient, so
			// it applies to every client of that type, and the last manager constructed sets it.
			CeriumRestClient<LoginServiceRestClient>.Configuration.TimeoutSeconds = timeoutSeconds;
		}

		/// <summary>The login service's url, when the configuration gives another.</summary>
		public string ServiceUrl { set { client.Url = value; } }

		/// <summary>Changing the name or password drops the cached session, so the next Initialize signs in with them.</summary>
		public string Username {
			get { return FileManager.ReadKey (UsernameKey); }
			// Invalidate runs before the new value is written and only when the value differs.
			// Setting the same name again keeps the session.
			set { if (value != Username) Invalidate (); FileManager.WriteKey (UsernameKey, value); }
		}

		public string Password {
			get { return FileManager.ReadKey (PasswordKey); }
			set { if (value != Password) Invalidate (); FileManager.WriteKey (PasswordKey, value); }
		}

		/// <summary>The signed-in session, or null when signed out.</summary>
		public LoginResponse ClientServiceSession {
			get {
				// When the stored JSON is missing or empty, session stays null and every later
				// read checks the preferences again.
				if (session == null) {
					var json = FileManager.ReadKey (SessionKey);
					if (!string.IsNullOrEmpty (json))
						session = JsonConvert.DeserializeObject<LoginResponse> (json);
				}
				return session;
			}
			private set {
				session = value;
				// Writing null clears the stored key, so a fresh start also reads the user as
				// signed out.
				FileManager.WriteKey (SessionKey, value == null ? null : JsonConvert.SerializeObject (value));
			}
		}

		/// <summary>What the login service answered last, or null if it has not answered.</summary>
		public LoginStatus? ClientLoginStatus { get; private set; }

		public bool HasUserCredentials => !string.IsNullOrEmpty (Username) && !string.IsNullOrEmpty (Password);

		public bool HasUserCredentialsAndCachedSession => HasUserCredentials && ClientServiceSession != null;

		/// <summary>
		/// Returns true without any network call when a session is cached, and then reports
		/// Success. status stays null when there are no credentials, the service cannot be reached,
		/// or it answers with nothing.
		/// </summary>
		public bool Initialize (out LoginStatus? status)
		{
			status = null;
			if (ClientServiceSession != null) {
				status = ClientLoginStatus = LoginStatus.Success;
				return true;
			}
			if (!HasUserCredentials)
				return false;
			try {
				var response = client.Call<LoginRequest, LoginResponse> ("Login", new LoginRequest { Username = Username, Password = Password });
				if (response == null)
					return false;
				status = ClientLoginStatus = response.Status;
				// A Success answer without a Session counts as a failure, and nothing is cached.
				// ClientLoginStatus still records Success in that case.
				if (response.Status != LoginStatus.Success || response.Session == null)
					return false;
				ClientServiceSession = response;
				return true;
			} catch (Exception ex) {
				MobileLogger.Warn ("LoginServiceManager->Initialize() could not reach the login service.", ex);
				return false;
			}
		}

		public bool Register (string email, string username, string password, bool newsletterOptIn, out RegisterResponse response)
		{
			response = null;
			try {
				response = client.Call<RegisterRequest, RegisterResponse> ("Register", new RegisterRequest { Email = email, Username = username, Password = password, Newsletter = newsletterOptIn });
				// response is handed back even on failure, so the caller can tell an outcome such
				// as EmailInUse or UsernameInUse.
				return response != null && response.Status == RegisterStatus.Success;
			} catch (Exception ex) {
				MobileLogger.Warn ("LoginServiceManager->Register() could not reach the login service.", ex);
				return false;
			}
		}

		/// <summary>True when the service would register this name.</summary>
		public bool CheckUsernameAvailablility (string username)
		{
			try {
				// Only Username is filled in the LoginRequest. Success means the name is free. An
				// unreachable service also gives false, the same answer as a taken name.
				var response = client.Call<LoginRequest, RegisterResponse> ("CheckUsername", new LoginRequest { Username = username });
				return response != null && response.Status == RegisterStatus.Success;
			} catch (Exception ex) {
				MobileLogger.Warn ("LoginServiceManager->CheckUsernameAvailablility() could not reach the login service.", ex);
				return false;
			}
		}

		public void Invalidate ()
		{
			ClientServiceSession = null;
		}

		public void Logout ()
		{
			// The session is taken before it is cleared so that its LoginSession can go with the
			// Logout call. Local state is wiped first, so the user is signed out on the device
			// even if that call fails.
			var ended = ClientServiceSession;
			ClientServiceSession = null;
			ClientLoginStatus = null;
			// The keys are written directly instead of through the Username and Password setters,
			// which would run Invalidate again.
			FileManager.WriteKey (UsernameKey, null);
			FileManager.WriteKey (PasswordKey, null);
			if (ended == null)
				return;
			try {
				client.Call<LoginSession, LoginResponse> ("Logout", ended.Session);
			} catch (Exception ex) {
				MobileLogger.Warn ("LoginServiceManager->Logout() could not reach the login service.", ex);
			}
		}
	}
}
