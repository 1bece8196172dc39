/*
 * Protobuf message sending a user's changed profile fields by ID, with one avatar URL and no small
 * avatar, and with InGameRegion at tag 4 before InGameName at 5.
 */
using System.Security.Cryptography;
using Dratavo.SocketInterface;
using Dratavo.SocketMessages;
using ProtoBuf;

namespace Dratavo.Voice.Contracts
{
    [ProtoContract]
    public class UserUpdatedNotification : Contract<UserUpdatedNotification>
    {
        [ProtoMember(1)]
        public int ID { get; set; }

        [ProtoMember(2)]
        public string DisplayName { get; set; }

        [ProtoMember(3)]
        public string AvatarUrl { get; set; }

        [ProtoMember(4)]
        public string InGameRegion { get; set; }

        [ProtoMember(5)]
        public string InGameName { get; set; }
    }
}
