/*
 * Protobuf record of one session member, used in join and user-list replies and in join notices,
 * holding a client ID, an optional user ID, profile fields and the member's codec.
 */
using System.Security.Cryptography;
using Dratavo.SocketInterface;
using Dratavo.SocketMessages;
using ProtoBuf;

namespace Dratavo.Voice.Contracts
{
    [ProtoContract]
    public class VoiceSessionMember : Contract<VoiceSessionMember>
    {
        [ProtoMember(1)]
        public int ClientID { get; set; }

        /// <summary>
        /// Nullable, so a member can have a client ID but no user ID.
        /// </summary>
        [ProtoMember(2)]
        public int? UserID { get; set; }

        [ProtoMember(3)]
        public string DisplayName { get; set; }

        [ProtoMember(4)]
        public string AvatarUrl { get; set; }

        [ProtoMember(5)]
        public string SmallAvatarUrl { get; set; }

        [ProtoMember(6)]
        public string InGameName { get; set; }

        [ProtoMember(7)]
        public string InGameRegion { get; set; }

        [ProtoMember(8)]
        public CodecInfo CodecInfo { get; set; }
    }
}
