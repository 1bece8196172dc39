/*
 * Protobuf reply to a chat send, pairing a ChatMessageStatus with a timestamp.
 */
using System;
using System.Security.Cryptography;
using Dratavo.SocketInterface;
using Dratavo.SocketMessages;
using ProtoBuf;

namespace Dratavo.Voice.Contracts
{
    [ProtoContract]
    public class ChatMessageResponse : Contract<ChatMessageResponse>
    {
        [ProtoMember(1)]
        public ChatMessageStatus Status { get; set; }

        [ProtoMember(2)]
        public DateTime Timestamp { get; set; }
    }

    /// <summary>
    /// Values start at 1, so FloodControl is 2, MessageTooLarge 3 and Error 4, and a zero matches
    /// none of them.
    /// </summary>
    public enum ChatMessageStatus
    {
        Successful = 1,
        FloodControl,
        MessageTooLarge,
        Error,
    }
}
