/*
 * Protobuf request to leave a session, whose only field, Signal, the constructor sets to true
 * instead of the default false.
 */
using Dratavo.SocketMessages;
using ProtoBuf;

namespace Dratavo.Voice.Contracts
{
    [ProtoContract]
    public class LeaveSessionRequest : Contract<LeaveSessionRequest>
    {
        public LeaveSessionRequest()
        {
            Signal = true;
        }

        [ProtoMember(1)]
        public bool Signal { get; set; }
    }
}
