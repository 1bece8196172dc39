/*
 * Protobuf message holding only the chat text to send, with no sender or time field.
 */
using System.Security.Cryptography;
using Dratavo.SocketInterface;
using Dratavo.SocketMessages;
using ProtoBuf;

namespace Dratavo.Voice.Contracts
{
    [ProtoContract]
    public class ChatMessageRequest : Contract<ChatMessageRequest>
    {
        [ProtoMember(1)]
        public string Body { get; set; }
    }
}
