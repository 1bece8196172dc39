
namespace Dratavo.ServiceClients {
    public static class ServiceAuthentication {
        static string _token;

        /// <summary>
        /// Token for the authentication of client requests
        /// </summary>
        public static string Token {
            get {
                ServicesConfiguration.RefreshToken();

                return _token;
            }
            set {
                _token = value;
            }
        }
    }
}
