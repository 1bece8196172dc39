/*
 * Protobuf request with a user's new display name, avatar URLs, in-game name and region, tagged 1
 * to 5, whereas JoinSessionRequest tags the same fields differently.
 */
using System.Security.Cryptography;
using Dratavo.SocketInterface;
using Dratavo.SocketMessages;
using ProtoBuf;

namespace Dratavo.Voice.Contracts
{
    [ProtoContract]
    public class UpdateUserRequest : Contract<UpdateUserRequest>
    {
        [ProtoMember(1)]
        public string DisplayName { get; set; }

        [ProtoMember(2)]
        public string AvatarUrl { get; set; }

        [ProtoMember(3)]
        public string SmallAvatarUrl { get; set; }

        [ProtoMember(4)]
        public string InGameName { get; set; }

        [ProtoMember(5)]
        public string InGameRegion { get; set; }
    }
}
