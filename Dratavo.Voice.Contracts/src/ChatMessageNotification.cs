/*
 * Protobuf message delivering one chat message: the sender's integer ID, the text body and a
 * timestamp, tagged as fields 1 to 3.
 */
using System;
using System.Security.Cryptography;
using Dratavo.SocketInterface;
using Dratavo.SocketMessages;
using ProtoBuf;

namespace Dratavo.Voice.Contracts
{
    [ProtoContract]
    public class ChatMessageNotification : Contract<ChatMessageNotification>
    {
        [ProtoMember(1)]
        public int SenderID { get; set; }

        [ProtoMember(2)]
        public string Body { get; set; }

        [ProtoMember(3)]
        public DateTime Timestamp { get; set; }
    }
}
