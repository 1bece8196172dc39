/*
 * Protobuf request to join a session identified by a string ID, carrying the joining user's
 * profile (display name, avatar URLs, in-game name and region), the client version, credentials
 * and the codec the client will use.
 */
using System.Security.Cryptography;
using Dratavo.SocketInterface;
using Dratavo.SocketMessages;
using ProtoBuf;

namespace Dratavo.Voice.Contracts
{
    [ProtoContract]
    public class JoinSessionRequest : Contract<JoinSessionRequest>
    {
        [ProtoMember(1)]
        public string SessionID { get; set; }

        [ProtoMember(2)]
        public string AvatarUrl { get; set; }

        /// <summary>
        /// Nullable, so the request can be sent without a user ID.
        /// </summary>
        [ProtoMember(3)]
        public int? UserID { get; set; }

        [ProtoMember(4)]
        public string DisplayName { get; set; }

        [ProtoMember(5)]
        public string SmallAvatarUrl { get; set; }

        [ProtoMember(6)]
        public string InGameName { get; set; }

        [ProtoMember(7)]
        public string InGameRegion { get; set; }

        [ProtoMember(8)]
        public string ClientVersion { get; set; }

        [ProtoMember(9)]
        public string AuthToken { get; set; }

        /// <summary>
        /// AuthToken is a string while AccessToken is an optional 64-bit number, and both travel in
        /// the same request.
        /// </summary>
        [ProtoMember(10)]
        public long? AccessToken { get; set; }

        [ProtoMember(11)]
        public CodecInfo CodecInfo { get; set; }
    }
}
