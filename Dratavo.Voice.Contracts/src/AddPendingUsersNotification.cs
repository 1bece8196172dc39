/*
 * Protobuf message carrying an array of pending users, each with an ID, a display name and an
 * avatar URL.
 */
using System.Security.Cryptography;
using Dratavo.SocketInterface;
using Dratavo.SocketMessages;
using ProtoBuf;

namespace Dratavo.Voice.Contracts
{
    [ProtoContract]
    public class AddPendingUsersNotification : Contract<AddPendingUsersNotification>
    {
        [ProtoMember(1)]
        public PendingUser[] Users { get; set; }
    }
}
