/*
 * Acts as the single static entry point the Android client uses to reach its back-end services and
 * the settings it stores on the device. Field initializers create the login, friends and network
 * managers, and the static constructor then configures logging, serialization, thread-pool limits
 * and the REST clients, and subscribes to service events. Initialize logs in, hands the session
 * token to every client and connects for friend notifications. Logout tears this down, and both
 * hold one shared lock so they never overlap. Progress and failures reach the UI as States values
 * through StateUpdated, while failed requests and unexpected disconnects start NetworkService
 * reconnecting.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Common;
using Dratavo.ClientService.Models;
using Dratavo.Logging;
using Dratavo.ReportingService.RestClient;
using Dratavo.Cerium;
using Dratavo.ServiceClients;
using Dratavo.ServiceClients.Contracts;
using Dratavo.Voice.RestClient;
using ModernHttpClient;
using ProtoBuf.Meta;
using Logger = Dratavo.Logging.Logger;

namespace Common
{
    public static class Radium
    {
        /// <summary>
        /// Static field initializers run in textual order before the static constructor body, so
        /// ApiVersion and LoginService already exist when FriendsService is built from them on the
        /// lines below.
        /// </summary>
        public static NetworkService NetworkService = new NetworkService();
        public static readonly Version ApiVersion = new Version (ConfigurationManager.CurrentConfiguration.APIVersion);
        public static LoginServiceManager LoginService = new LoginServiceManager (ConfigurationManager.CurrentConfiguration.ClientServiceUrl, 10);
        public static FriendsServiceManager FriendsService = new FriendsServiceManager (ApiVersion, LoginService.ClientServiceSession != null);
        /// <summary>
        /// Read through FriendsService on every access, so it always reflects whatever call
        /// FriendsService currently holds rather than a cached one.
        /// </summary>
        public static MobileVoice VoiceChannelService => FriendsService.CurrentVoiceCall;
        /// <summary>
        /// These timestamps start as DateTime.MinValue and only change through their public
        /// setters.
        /// </summary>
        private static bool _appIsInBackground = false;
        private static DateTime _appStartTime = new DateTime();
        private static DateTime _lastMessageSent = new DateTime();
        private static DateTime _lastMessageReceived = new DateTime();
        /// <summary>
        /// Used both as the starting REST timeout and as the upper cap that UpdateTimeouts clamps
        /// to.
        /// </summary>
        private const int DefaultTimeoutSeconds = 20;
        /// <summary>
        /// Process-lifetime flag: once ShouldShowNewVersionPrompt has run, both of its exits set
        /// it, so later reads return false until the app restarts.
        /// </summary>
        private static bool DidCheckForNewVersion;

        // Gates the Initialize function so calls from multiple threads don't step on one another.
        // Will be locked if getting connected to friends service, as well as rejoining an existing chat.
        private static readonly object initializingLogoutLock = new object ();
        /// <summary>
        /// Set while holding isInitializingLock but cleared in Initialize's finally block without
        /// it, so the flag is volatile to keep that write visible to other threads.
        /// </summary>
        private static volatile bool isInitializing = false;
        private static readonly object isInitializingLock = new object ();

        // Gates the Logout function so calls from multiple threads don't step on one another.
        private static volatile bool isLoggingOut = false;
        private static readonly object isLoggingOutLock = new object ();

        /// <summary>
        /// Runs once, before the first use of any Radium member. Logging and serializer setup come
        /// first so the services configured afterward can already log and decode messages.
        /// </summary>
        static Radium ()
        {
            // Caps worker threads at 1024 and completion-port threads at 10, and keeps at least 25
            // workers ready so the many blocking service calls don't wait on thread-pool growth.
            ThreadPool.SetMaxThreads (1024, 10);
            ThreadPool.SetMinThreads (25, 10);

            MobileLogger.Initialize ();

            Dratavo.SocketMessages.ContractSerializer.Model = new NotificationContractsSerializer ();
            ServicesConfiguration.SetLogProvider (new MobileLogger ());
            ServicesConfiguration.CustomHttpHandler = typeof(NativeMessageHandler);
            ServicesConfiguration.SetDefaultUrls ();

            // FriendsService events are translated into States values by the handlers in the
            // FriendsService Event Handlers region and surface through StateUpdated.
            FriendsService.ContactsUpdated += FriendsService_ContactsUpdated;
            FriendsService.FriendSuggestionsUpdated += FriendsService_FriendSuggestionsUpdated;
            FriendsService.GetContactsCompleted += FriendsService_GetContactsCompleted;
            FriendsService.ClientDisconnected += FriendsService_ClientDisconnected;

            // Any failed request reports ConnectFailed, drops a live notification connection and
            // starts reconnecting. Initialize turns Invoker.ShouldRaiseFailedEvents off while it
            // connects and back on afterward.
            Invoker.RequestFailed += (sender, e) => {
                OnStateUpdated (States.ConnectFailed);
                if (IsConnected) {
                    FriendsService.DisconnectFromFriendsNotificationClient ();
                }
                NetworkService.StartReconnecting ();
            };

            // Each REST client gets its base URL, the 20-second timeout and the native HTTP
            // handler. UpdateTimeouts at the end of this constructor rewrites the voice timeout
            // again.
            VoiceRestClient.Initialize (ConfigurationManager.CurrentConfiguration.VoiceServiceUrl);
            CeriumRestClient<VoiceRestClient>.Configuration.TimeoutSeconds = DefaultTimeoutSeconds;
            CeriumRestClient<VoiceRestClient>.Configuration.CustomHttpHandler = typeof(NativeMessageHandler);

            ReportingServiceRestClient.Initialize (ConfigurationManager.CurrentConfiguration.BugReportingServiceUrl);
            CeriumRestClient<ReportingServiceRestClient>.Configuration.TimeoutSeconds = DefaultTimeoutSeconds;
            CeriumRestClient<ReportingServiceRestClient>.Configuration.CustomHttpHandler = typeof(NativeMessageHandler);

            UserReportingServiceRestClient.Initialize (ConfigurationManager.CurrentConfiguration.UserReportingServiceUrl);
            CeriumRestClient<UserReportingServiceRestClient>.Configuration.TimeoutSeconds = DefaultTimeoutSeconds;
            CeriumRestClient<UserReportingServiceRestClient>.Configuration.CustomHttpHandler = typeof(NativeMessageHandler);

            // a configuration the configuration check brings after start-up moves the services read above
            ConfigurationManager.ConfigurationUpdated += (sender, e) => {
                var configuration = ConfigurationManager.CurrentConfiguration;
                LoginService.ServiceUrl = configuration.ClientServiceUrl;
                VoiceRestClient.Initialize (configuration.VoiceServiceUrl);
                ReportingServiceRestClient.Initialize (configuration.BugReportingServiceUrl);
                UserReportingServiceRestClient.Initialize (configuration.UserReportingServiceUrl);
            };

            // With 20 s the input is not below 3, so it is doubled to 40 and then capped back to
            // 20. The voice and login clients therefore end up at 20 s.
            UpdateTimeouts (TimeSpan.FromSeconds (DefaultTimeoutSeconds));
        }

        /// <summary>
        /// Carries one States value to StateUpdated subscribers. The setter is private, so the
        /// state cannot change after construction.
        /// </summary>
        public class StateUpdatedEventArgs : EventArgs
        {
            States _state;

            public StateUpdatedEventArgs (States state)
            {
                State = state;
            }

            public States State {
                get { return _state; }
                private set { _state = value; }
            }
        }

        public class OfflineMessagingResponseEventArgs : EventArgs
        {
            public Guid ID;
            public OfflineMessagingResponseEventArgs(Guid id)
            {
                this.ID = id;
            }
        }

        /// <summary>
        /// Every value except BadgesUpdated reaches subscribers through OnStateUpdated, which
        /// filters that one out.
        /// </summary>
        public enum States
        {
            ConnectFailed,
            ConnectSucceeded,
            Disconnected,
            Unknown,
            OperationFailed,
            OperationSucceeded,
            ContactsUpdated,
            FriendSuggestionsUpdated,
            LoggedOut,
            BadgesUpdated,
            GetContactsCompleted,
            AuthenticationFailed,
            Connecting,
            CurrentVoiceCallHangUp,
            CurrentVoiceCallStart
        }

        #region Properties

        /// <summary>
        /// Credentials live on LoginService, so setting them here is what its Initialize uses the
        /// next time Radium.Initialize runs.
        /// </summary>
        public static string Username {
            get { return LoginService.Username; }
            set { LoginService.Username = value; }
        }

        public static string Password {
            get { return LoginService.Password; }
            set { LoginService.Password = value; }
        }

        /// <summary>
        /// Persisted through FileManager and passed to FriendsService.Connect during Initialize,
        /// together with VoiceToken and MachineKey.
        /// </summary>
        public static string DeviceID {
            get { return FileManager.ReadKey ("radium-deviceid"); }
            set { FileManager.WriteKey ("radium-deviceid", value); }
        }

        public static string VoiceToken {
            get { return FileManager.ReadKey ("radium-voicetoken"); }
            set { FileManager.WriteKey ("radium-voicetoken", value); }
        }

        /// <summary>
        /// Created lazily: the first read generates a new Guid and stores it, and later reads parse
        /// the stored text. The setter is private, so only this getter ever writes the key. A
        /// stored value that is not a valid Guid makes Guid.Parse throw.
        /// </summary>
        public static Guid MachineKey {
            get {
                string s = FileManager.ReadKey ("radium-machinekey");
                if (string.IsNullOrEmpty (s)) {
                    Guid newGuid = Guid.NewGuid ();
                    MachineKey = newGuid;
                    return newGuid;
                } else {
                    return Guid.Parse (s);
                }
            } private set {
                FileManager.WriteKey ("radium-machinekey", value.ToString ());
            }
        }

        /// <summary>
        /// Reads the session directly, so it only works once LoginService holds a
        /// ClientServiceSession, that is, after a login.
        /// </summary>
        public static int UserID {
            get { return LoginService.ClientServiceSession.Session.UserID; }
        }

        /// <summary>
        /// Retrieves the current version of the client.
        /// </summary>
        /// <value>The client version.</value>
        public static string ClientVersion {
            get {
                PackageInfo v = Android.App.Application.Context.PackageManager.GetPackageInfo (Android.App.Application.Context.PackageName, 0);
                return v.VersionName + "." + v.VersionCode;
            }
        }

        /// <summary>
        /// An empty key is treated as first use and writes the default "true". The setter stores
        /// bool.ToString(), which is "True" or "False" and parses back. Any other stored text makes
        /// bool.Parse throw.
        /// </summary>
        public static bool MessageTimestampVisibility {
            get {
                string s = FileManager.ReadKey("radium-messagetimestampvisibility");
                if (string.IsNullOrEmpty(s)) {
                    FileManager.WriteKey("radium-messagetimestampvisibility", "true");
                    return true;
                } else {
                    return bool.Parse(s);
                }
            } set {
                FileManager.WriteKey("radium-messagetimestampvisibility", value.ToString());
            }
        }

        /// <summary>
        /// Same read-or-default pattern as the other flag settings, but the default written on
        /// first read is false.
        /// </summary>
        public static bool ShouldUsePushToTalk {
            get {
                string s = FileManager.ReadKey ("radium-pushtotalk");
                if (string.IsNullOrEmpty (s)) {
                    FileManager.WriteKey ("radium-pushtotalk", "false");
                    return false;
                } else {
                    return bool.Parse (s);
                }
            } set {
                FileManager.WriteKey ("radium-pushtotalk", value.ToString ());
            }
        }

        /// <summary>
        /// Same read-or-default pattern, defaulting to true.
        /// </summary>
        public static bool ShouldOpenLinksInAppBrowser {
            get {
                string s = FileManager.ReadKey("radium-shouldopeninappbrowser");
                if (string.IsNullOrEmpty(s)) {
                    FileManager.WriteKey("radium-shouldopeninappbrowser", "true");
                    return true;
                } else {
                    return bool.Parse(s);
                }
            } set {
                FileManager.WriteKey("radium-shouldopeninappbrowser", value.ToString());
            }
        }

        public static bool AppIsInBackground
        {
            get { return _appIsInBackground; }
            // Contacts are cached only on the transition from foreground to background. Setting
            // true again while already in the background does not cache a second time.
            set {
                if (value && !_appIsInBackground)
                {
                    FriendsService.CacheContacts();
                }
                _appIsInBackground = value;
            }
        }

        public static DateTime ServerTime {
            get { 
                // Shifts local UTC by FriendsService.ServerOffset. For example, an offset of 5
                // seconds gives a value 5 seconds behind DateTime.UtcNow.
                return DateTime.UtcNow.Subtract (FriendsService.ServerOffset); 
            }
        }

        public static DateTime AppStartTime {
            get { return _appStartTime; }
            set { _appStartTime = value; }
        }

        /// <summary>
        /// Read-or-default setting, defaulting to true.
        /// </summary>
        public static bool ShowThumbnails {
            get {
                string s = FileManager.ReadKey("radium-showthumbnails");
                if (string.IsNullOrEmpty(s)) {
                    FileManager.WriteKey("radium-showthumbnails", "true");
                    return true;
                } else {
                    return bool.Parse(s);
                }
            } set {
                FileManager.WriteKey("radium-showthumbnails", value.ToString());
            }
        }

        public static DateTime LastMessageSent {
            get { return _lastMessageSent; }
            set { _lastMessageSent = value; }
        }

        public static DateTime LastMessageReceived {
            get { return _lastMessageReceived; }
            set { _lastMessageReceived = value; }
        }

        #endregion

        #region Events

        public static event EventHandler<StateUpdatedEventArgs> StateUpdated;
        /// <summary>
        /// The handler is copied to a local before the null check, so an unsubscribe from another
        /// thread between the check and the call cannot leave a null delegate. Sender is null
        /// because the event is static.
        /// </summary>
        public static void OnStateUpdated(States state)
        {
            // Hide badge changes because of contact cache updates on the GetContactsCompleted event handler
            if(state != States.BadgesUpdated) {
                EventHandler<StateUpdatedEventArgs> handler = Radium.StateUpdated;
                if (handler != null)
                    handler(null, new StateUpdatedEventArgs(state));
            }
        }

        public static void OnGetContactsCompleted()
        {
        	Radium.OnStateUpdated (States.GetContactsCompleted);
        }

        public static event EventHandler<OfflineMessagingResponseEventArgs> OfflineMessagingResponse;
        /// <summary>
        /// Same local-copy pattern as OnStateUpdated, with no filtering of the id.
        /// </summary>
        public static void OnOfflineMessagingResponse(Guid id)
        {
            EventHandler<OfflineMessagingResponseEventArgs> handler = Radium.OfflineMessagingResponse;
            if (handler != null)
                handler(null, new OfflineMessagingResponseEventArgs(id));
        }

        #endregion

        #region FriendsService Event Handlers

        /// <summary>
        /// Disconnects with reason ClientInitiated are ignored. Any other reason reports
        /// ConnectFailed and starts reconnecting, the same reaction as a failed request.
        /// </summary>
        private static void FriendsService_ClientDisconnected (object sender, Dratavo.ServiceClients.FriendsNotificationService.ClientDisconnectedEventArgs e) {
            if(e.Reason != Dratavo.ServiceClients.WebSocketClient.DisconnectReason.ClientInitiated) {
                OnStateUpdated (States.ConnectFailed);
                NetworkService.StartReconnecting ();
            }
        }

        private static void FriendsService_GetContactsCompleted (object sender, EventArgs e) {
            Radium.OnGetContactsCompleted ();
        }

        private static void FriendsService_FriendSuggestionsUpdated (object sender, EventArgs e) {
            Radium.OnStateUpdated (States.FriendSuggestionsUpdated);
        }

        private static void FriendsService_ContactsUpdated (object sender, EventArgs e) {
            Radium.OnStateUpdated (States.ContactsUpdated);
        }

        #endregion

        #region ERC

        public static bool ShouldShowNewVersionPrompt {
            get {
                // The left-to-right checks are: not yet checked this run, at least 7 days since
                // the last prompt, and a current Android version present in the configuration.
                // Because of short-circuiting, LastNewVersionPrompt is only read, and on first use
                // initialized, when the in-process flag is still false.
                if (!DidCheckForNewVersion && (DateTime.UtcNow - LastNewVersionPrompt).CompareTo (TimeSpan.FromDays (7)) >= 0
                    && !string.IsNullOrEmpty (ConfigurationManager.CurrentConfiguration.CurrentAndroidVersion)) {
                    Version mobileVersion;
                    Version currentAndroidVersion;
                    if (Version.TryParse (ClientVersion, out mobileVersion)
                        && Version.TryParse (ConfigurationManager.CurrentConfiguration.CurrentAndroidVersion, out currentAndroidVersion)) {
                        if (currentAndroidVersion.CompareTo (mobileVersion) > 0) {
                            DidCheckForNewVersion = true;
                            LastNewVersionPrompt = DateTime.UtcNow;
                            return true;
                        }
                    }
                }
                DidCheckForNewVersion = true;
                return false;
            }
        }

        /// <summary>
        /// Stored with DateTime.ToString and read back with DateTime.Parse, so both depend on the
        /// current culture's date format.
        /// </summary>
        private static DateTime LastNewVersionPrompt {
            get {
                string value = FileManager.ReadKey ("radium-lastnewversionprompt");
                if (string.IsNullOrEmpty (value)) {
                    // A missing key is seeded 8 days in the past so the first check already clears
                    // the 7-day gate in ShouldShowNewVersionPrompt.
                    DateTime initialPrompt = DateTime.UtcNow - TimeSpan.FromDays (8);
                    FileManager.WriteKey ("radium-lastnewversionprompt", initialPrompt.ToString ());
                    return initialPrompt;
                } else {
                    try {
                        return DateTime.Parse (value);
                    } catch (Exception ex) {
                        MobileLogger.Warn ("Radium->LastNewVersionPrompt() failed parsing the DateTime.", ex);
                        // Falling back to now means the 7-day gate fails, so an unreadable
                        // timestamp suppresses the prompt rather than showing it.
                        return DateTime.UtcNow;
                    }
                }
            }
            set {
                FileManager.WriteKey ("radium-lastnewversionprompt", value.ToString ());
            }
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Returns true only when the friends notification connection ends up live. A second caller
        /// that arrives while one run is in progress returns false at once instead of waiting. The
        /// whole sequence holds initializingLogoutLock, so a concurrent Logout waits for it to
        /// finish.
        /// </summary>
        public static bool Initialize()
        {
            lock (isInitializingLock) {
                if (isInitializing) {
                    Dratavo.Logging.Logger.Warn("Radium->Initialize() is already running. Skipping.");
                    return false;
                }

                isInitializing = true;
            }

            using (new SimpleTimer("Radium->Initialize()")) {
                lock (initializingLogoutLock) {
                    // Turned off for the connection attempt and back on after the try block.
                    // Because the catch block swallows exceptions, it is switched back on even
                    // when setup throws.
                    Invoker.ShouldRaiseFailedEvents = false;
                    OnStateUpdated (States.Connecting);
                    LoginStatus? loginResponseStatus = null;

                    bool isWiFiAvailable = false;
                    bool connectToFriendsNotifcationFailed = false;
                    try {
                        // The flag is the negation of ConnectivityCheck, so login goes ahead only
                        // when ConnectivityCheck returned true.
                        isWiFiAvailable = !NetworkService.ConnectivityCheck ();

                        // The session token is handed to ServiceAuthentication and to every REST
                        // client before FriendsService.Connect, so those clients carry it for
                        // requests made after login.
                        if (!isWiFiAvailable && LoginService.Initialize (out loginResponseStatus)) {

                            // Update API configuration
                            ServiceAuthentication.Token = LoginService.ClientServiceSession.Session.Token;

                            // Update Friends status and connect for notifications
                            FriendsService.Initialize (ConfigurationManager.CurrentConfiguration.FriendsServiceUrl, LoginService.ClientServiceSession.Session.UserID, LoginService.ClientServiceSession.Session.Token, 10);

                            VoiceRestClient.SetAuthToken (LoginService.ClientServiceSession.Session.UserID, LoginService.ClientServiceSession.Session.Token);
                            ReportingServiceRestClient.SetAuthToken (LoginService.ClientServiceSession.Session.UserID, LoginService.ClientServiceSession.Session.Token);
                            UserReportingServiceRestClient.SetAuthToken (LoginService.ClientServiceSession.Session.UserID, LoginService.ClientServiceSession.Session.Token);

                            connectToFriendsNotifcationFailed = !FriendsService.Connect (MachineKey, DeviceID, VoiceToken);
                        }
                    } catch (Exception ex) {
                        LogAndReportError("Radium->Initialize() raised an exception. ", ex);
                    } finally {
                        // Cleared before initializingLogoutLock is released, so a new Initialize
                        // can pass the guard and then wait on that lock.
                        isInitializing = false;
                    }
                    Invoker.ShouldRaiseFailedEvents = true;

                    // If connected to the friends notification client will need to be disconnected since
                    // at this point the user is not logged in.
                    if (connectToFriendsNotifcationFailed && IsConnected) {
                        FriendsService.DisconnectFromFriendsNotificationClient ();
                    }

                    if (IsConnected) {
                        OnStateUpdated (States.ConnectSucceeded);

                        // fire off usage profile reported
                        Task.Factory.StartNew (() => {
                            try {
                                var profile = new UsageProfile {
                                    ClientVersion = ClientVersion,
                                    OperatingSystemPlatform = SystemHelper.Device,
                                    OperatingSystemVersion = SystemHelper.Version,
                                    Platform = UsageProfilePlatform.Android,
                                    Timestamp = DateTime.UtcNow,
                                    UserID = LoginService.ClientServiceSession.Session.UserID
                                };
                                bool usageReported = ReportingServiceRestClient.Instance.SaveUsageProfile(profile);
                                if (usageReported == false)
                                    Logger.Warn("Unable to submit usage profile");
                            } catch (Exception ex) {
                                LogAndReportError("Submitting the usage profile raised an exception.", ex);
                            }
                        });

                        NotificationSettings settings;
                        // The settings returned through the out parameter are not used here. The
                        // call only has FriendsService fetch them after connecting.
                        FriendsService.GetNotificationSettings(out settings);

                        return true;
                    } else if (!isWiFiAvailable && !connectToFriendsNotifcationFailed && loginResponseStatus != null && loginResponseStatus != LoginStatus.Success) {
                        NetworkService.StopReconnecting ();
                        OnStateUpdated (States.AuthenticationFailed);
                    } else {
                        OnStateUpdated (States.ConnectFailed);
                    }

                    return false;
                }
            }
        }

        /// <summary>
        /// Returns false only if loading cached contacts throws. Without a cached session it does
        /// nothing and still returns true.
        /// </summary>
        public static bool Startup ()
        {
            using (new SimpleTimer("Radium->Startup()")) {
                try {

                    if (FriendsService.HasCachedSession) {
                        FriendsService.LoadCachedContacts ();
                    }

                    return true;
                }
                catch(Exception exception) {
                    Dratavo.Logging.Logger.Error ("Radium->Startup failed with an exception.", exception);
                    return false;
                }
            }
        }

        public static bool Register (string email, string username, string password, bool newsletterOptIn, out RegisterStatus registerUserStatus)
        {
            // Stays GeneralError when LoginService returns no response. Otherwise it takes the
            // server's status, whatever the boolean result.
            registerUserStatus = RegisterStatus.GeneralError;
            RegisterResponse response;
            bool result = LoginService.Register (email, username, password, newsletterOptIn, out response);
            if (response != null) {
                registerUserStatus = response.Status;
            }

            return result;
        }

        public static bool CheckUsernameAvailablility (string username, out bool isAvailable)
        {
            isAvailable = false;

            // The returned boolean comes straight from LoginService.CheckUsernameAvailablility.
            return LoginService.CheckUsernameAvailablility (username);
        }

        /// <summary>
        /// Needs either a known friend for senderId or a known group for groupId. After the invite
        /// is accepted, the group call takes precedence over the friend call. Any exception,
        /// including a null inviteCode, is logged and gives false.
        /// </summary>
        public static bool JoinExistingcall(string inviteCode, int senderId, Guid groupId)
        {
            using (new SimpleTimer("Radium->JoinExistingCall()")) {
                try {
                    Friend friend = FriendsService.GetFriendByID (senderId);
                    Group group;
                    FriendsService.GetGroupByID (groupId, out group);

                    // Strips a fixed link prefix, so a full join link and a bare invite code both
                    // end up as the bare code.
                    string voiceInviteCode = inviteCode.Replace (@"http://beta.talkservice.example/join/", "");

                    if (friend == null && group == null) {
                        return false;
                    }

                    ServiceResponse response = Services.Instance.Calls.Accept (voiceInviteCode);

                    if(response.Success) {
                        if(group != null) {
                            return FriendsService.CallGroup (groupId, false, false, null);
                        } else if(friend != null) {
                            return FriendsService.CallFriend (senderId, false, false);
                        }
                    }
                } catch (Exception ex) {
                    LogAndReportError("Radium->SetupVoiceCall() raised an exception.", ex);
                }

                return false;
            }
        }

        /// <summary>
        /// ClientVersion here is the configured API version, not the app's package version that
        /// ClientVersion reports, and GameID is always 0.
        /// </summary>
        public static bool StartNewAdHocCall (out CallNotification callResponse)
        {
            using (new SimpleTimer("Radium->StartNewAdHocCall()")) {
                bool result = false;
                callResponse = null;
                try	{
                    var response = Services.Instance.Calls.AdHoc (new AdHocCallRequest {
                        UserDisplayName = FriendsService.CurrentUser.Username,
                        ClientVersion = ApiVersion.ToString (),
                        GameID = 0
                    });
                    callResponse = (response != null) ? response.Response : null;
                    result = response.Success;
                } catch (Exception ex) {
                    LogAndReportError("Radium->SetupVoiceCall() raised an exception.", ex);
                }

                return result;
            }
        }

        public static bool IsConnected {
            get { return FriendsService.IsConnected; }
        }

        /// <summary>
        /// A null status, or any value not listed in the switch, falls through to the
        /// connectionStatusUnknown resource.
        /// </summary>
        public static string GetConnectionStatusDisplay (UserConnectionStatus? status) {
            if(status != null) {
                switch(status) {
                case UserConnectionStatus.Away: return AndroidLocalizationHelper.GetStringResourceByName("connectionStatusAway");
                case UserConnectionStatus.DoNotDisturb: return AndroidLocalizationHelper.GetStringResourceByName("connectionStatusBusy");
                case UserConnectionStatus.Idle: return AndroidLocalizationHelper.GetStringResourceByName("connectionStatusIdle");
                case UserConnectionStatus.Invisible: return AndroidLocalizationHelper.GetStringResourceByName("connectionStatusInvisible");
                case UserConnectionStatus.Offline: return AndroidLocalizationHelper.GetStringResourceByName("connectionStatusOffline");
                case UserConnectionStatus.Online: return AndroidLocalizationHelper.GetStringResourceByName("connectionStatusOnline");
                }
            }

            return AndroidLocalizationHelper.GetStringResourceByName("connectionStatusUnknown");
        }

        /// <summary>
        /// Disconnected is raised only when FriendsService reports the disconnect succeeded.
        /// Otherwise the state is left unannounced and false is returned.
        /// </summary>
        public static bool DisconnectFromFriendsNotificationClient ()
        {
            if (FriendsService.DisconnectFromFriendsNotificationClient ()) {
                OnStateUpdated (States.Disconnected);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the same skip-if-running guard as Initialize, and shares initializingLogoutLock
        /// with it so a logout never overlaps a connect. Reconnecting is stopped first so no
        /// reconnect runs while the session is taken down. LoggedOut is raised only if every
        /// earlier step completes without throwing.
        /// </summary>
        public static bool Logout ()
        {
            lock (isLoggingOutLock) {
                if (isLoggingOut) {
                    MobileLogger.Info("Radim->Logout(): logging out currently in progress. Skipping...");
                    return false;
                }

                isLoggingOut = true;
            }

            using (new SimpleTimer("Radium->Logout()")) {
                lock (initializingLogoutLock) {
                    bool success = false;
                    try {
                        NetworkService.StopReconnecting ();

                        // NOTE: This must be done before friends are disconnected because both the friends service and logging out of the login service
                        //       attempt to save.
                        FileManager.ClearKeys ();

                        FriendsService.Disconnect ();
                        LoginService.Logout ();
                        OnStateUpdated (States.LoggedOut);

                        success = true;
                    } catch (Exception ex) {
                        LogAndReportError("Radium->Logout() raised an exception.", ex);
                    } finally {
                        // The finally block resets the flag even after an exception, so a later
                        // Logout call is not skipped forever.
                        isLoggingOut = false;
                    }
                    return success;
                }
            }
        }

        /// <summary>
        /// Most catch blocks in this class route through here. Startup is the exception and logs
        /// through Logger.Error directly.
        /// </summary>
        public static void LogAndReportError(string description, Exception ex)
        {
		    MobileLogger.Error (description, ex, true);
        }
        
        private static bool _isLoggingUnhandledExceptions = false;
        public static bool IsLoggingUnhandledExceptions { 
            get { return _isLoggingUnhandledExceptions; } 
            private set { _isLoggingUnhandledExceptions = value; }
        }
        
        /// <summary>
        /// The flag makes repeated calls attach the handler only once. The handler logs the
        /// exception and stores the crash flag through FileManager.
        /// </summary>
        public static void ListenForUnhandledExceptions(){
            if (IsLoggingUnhandledExceptions) return;
            IsLoggingUnhandledExceptions = true;

            AppDomain.CurrentDomain.UnhandledException += (sender, e) => {
                Dratavo.Logging.Logger.Error ("Uncaught Exception", e.ExceptionObject);
                AppCrashedUnexpectedly = true;
            };
        }

        /// <summary>
        /// A missing key reads as false. A stored value must equal true.ToString() exactly, which
        /// is what the setter writes.
        /// </summary>
        public static bool AppCrashedUnexpectedly {
            get {
                string value = FileManager.ReadKey ("Radium.CrashedUnexpectedly");
                if(!string.IsNullOrEmpty(value)) {
                    return value == true.ToString ();
                }
                return false;
            }
            set { FileManager.WriteKey ("Radium.CrashedUnexpectedly", value.ToString ()); }
        }

        /// <summary>
        /// Unlike the flags that write a default on first read, a missing key here returns true
        /// without storing anything.
        /// </summary>
        public static bool ShouldShowCrashedUnexpectedlyAlert {
            get {
                string value = FileManager.ReadKey ("Radium.ShouldShowCrashedUnexpectedlyAlert");
                if (string.IsNullOrEmpty (value)) {
                    value = true.ToString ();
                }

                return value == true.ToString();
            }
            set { FileManager.WriteKey ("Radium.ShouldShowCrashedUnexpectedlyAlert", value.ToString ()); }
        }

        /// <summary>
        /// Only UserAbuseReportRequestStatus.Success counts as success. Any other status is logged
        /// as a warning, and an exception is reported. Both return false.
        /// </summary>
        public static bool ReportUser(int userID, UserAbuseReportReason reason, string description)
        {
            using (new SimpleTimer("Radium->ReportUser()")) {
                bool result = false;
                try {
                    var request = new UserAbuseReportRequest () {
                        Reason = reason,
                        ReportDescription = description,
                        ReportedUserID = userID,
                        ReportingUserPlatform = ClientPlatform.Android
                    };
                    var response = UserReportingServiceRestClient.Instance.ReportUserAbuse (request);
                    if (response.Status == UserAbuseReportRequestStatus.Success) {
                        result = true;
                    } else {
                        Dratavo.Logging.Logger.Warn("UserReportingServiceRestClient->ReportUserAbuse() failed. Status: " + response.Status);
                    }
                } catch (Exception ex) {
                    Radium.LogAndReportError("UserReportingServiceRestClient->ReportUserAbuse() raised an exception.", ex);
                }

                return result;
            }
        }

        /// <summary>
        /// Builds a binary-encoded, buffered HTTP binding with anonymous authentication and no
        /// cookies. Opening and closing time out after 10 seconds, sending and receiving after 1
        /// minute.
        /// </summary>
        private static CustomBinding GetServiceBinding ()
        {
            // Create the transport binding element and configure it
            CustomBinding binding = new CustomBinding ();
            binding.CloseTimeout = TimeSpan.FromSeconds(10);
            binding.OpenTimeout = TimeSpan.FromSeconds (10);
            binding.ReceiveTimeout = TimeSpan.FromMinutes (1);
            binding.SendTimeout = TimeSpan.FromMinutes (1);

            // Binary encoding
            var encoder = new BinaryMessageEncodingBindingElement ();
            // Reader limits: arrays and name tables up to 16 K, 4096 bytes per read, nesting depth
            // 64 and strings up to 640,000 characters.
            encoder.ReaderQuotas.MaxArrayLength = 16 * 1024;
            encoder.ReaderQuotas.MaxBytesPerRead = 4096;
            encoder.ReaderQuotas.MaxNameTableCharCount = 16 * 1024;
            encoder.ReaderQuotas.MaxDepth = 64;
            encoder.ReaderQuotas.MaxStringContentLength = 10 * 64 * 1000;
            binding.Elements.Add (encoder);

            // Http transport binding
            HttpTransportBindingElement transportBinding = new HttpTransportBindingElement ();
            transportBinding.AuthenticationScheme = System.Net.AuthenticationSchemes.Anonymous;
            transportBinding.MaxBufferPoolSize = 512 * 1024;
            // Message and buffer sizes are left at int.MaxValue, so only the reader quotas above
            // limit incoming content, with a 512 KB buffer pool.
            transportBinding.MaxReceivedMessageSize = int.MaxValue;
            transportBinding.MaxBufferSize = int.MaxValue;
            transportBinding.AllowCookies = false;
            transportBinding.TransferMode = System.ServiceModel.TransferMode.Buffered;
            binding.Elements.Add (transportBinding);

            return binding;
        }

        /// <summary>
        /// Turns a measured duration into a request timeout: below 3 s it becomes exactly 3 s with
        /// no doubling, otherwise it is doubled, and the result is capped at 20 s. For example, 1 s
        /// gives 3, 5 s gives 10 and 15 s gives 30, capped to 20. Only the voice and login REST
        /// clients are changed. The reporting clients keep their own timeouts.
        /// </summary>
        public static void UpdateTimeouts(TimeSpan duration) {
            if (duration.TotalSeconds < 3) {
                duration = TimeSpan.FromSeconds (3);
            } else {
                duration = TimeSpan.FromSeconds(duration.TotalSeconds * 2);
            }

            if (duration.TotalSeconds > DefaultTimeoutSeconds) {
                duration = TimeSpan.FromSeconds (DefaultTimeoutSeconds);
            }

            // The int cast truncates, so 4.3 s doubled to 8.6 s becomes 8 seconds.
            CeriumRestClient<VoiceRestClient>.Configuration.TimeoutSeconds = (int)duration.TotalSeconds;
            CeriumRestClient<Dratavo.LoginService.RestClient.LoginServiceRestClient>.Configuration.TimeoutSeconds = (int)duration.TotalSeconds;

            MobileLogger.Info("Radium->UpdateTimeouts(): Timeouts updated to " + duration.TotalMilliseconds);
        }

        #endregion
    }
}
