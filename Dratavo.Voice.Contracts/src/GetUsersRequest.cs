/*
 * Protobuf request with no real payload.
 */
using Dratavo.SocketMessages;
using ProtoBuf;

namespace Dratavo.Voice.Contracts
{
    [ProtoContract]
    public class GetUsersRequest : Contract<GetUsersRequest>
    {
        /// <summary>
        /// A fresh request has field 1 set to true instead of the default false.
        /// </summary>
        public GetUsersRequest()
        {
            this.Signal = true;
        }

        [ProtoMember(1)]
        public bool Signal { get; set; }
    }
}
