
namespace Dratavo.ServiceClients {
    /// <summary>
    /// Main service provider class, implements all base clients
    /// </summary>
    public class Services : BaseServices {
        private Services() {
        }

        public static Services Instance {
            get {
                return Nested.instance;
            }
        }

        class Nested {
            internal static readonly Services instance = new Services();
        }
    }
}
