/*
 * Carries the details for joining a voice host: address and port, user and game identifiers,
 * display data and auth values. Several properties are set-only and store into private fields, so
 * callers cannot read those values back through this class.
 */
using System.Net;

using Dratavo.Voice.Contracts;

namespace Dratavo.Voice.Client
{
    public class VoiceConnectionInfo
    {
        private string _inviteUrl;
        private int _hostId;
        private string _hostName;
        private int _port;
        /// <summary>
        /// Nullable, so null can stand for no game identifier.
        /// </summary>
        private int? _gameId;
        private string _inGameName;
        private string _inGameRegion;
        private string _regionName;

        public string InviteUrl { set { _inviteUrl = value; } }
        public string DisplayName { get; set; }
        public int HostID { set { _hostId = value; } }
        public string HostName { set { _hostName = value; } }
        /// <summary>
        /// The type is written in full because the property shares the name IPAddress.
        /// </summary>
        public System.Net.IPAddress IPAddress { get; set; }
        public int Port { set { _port = value; } }
        public string InstanceID { get; set; }
        public int? UserID { get; set; }
        public int? GameID { set { _gameId = value; } }
        public string AvatarUrl { get; set; } 
        public string InGameName { get { return _inGameName; } }
        public string InGameRegion { get { return _inGameRegion; } }
        public string RegionName { set { _regionName = value; } }
        public string AuthToken { get; set; }
        public long? AccessToken { get; set; }
    }
}
