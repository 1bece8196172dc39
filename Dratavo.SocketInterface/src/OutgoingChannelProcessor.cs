/*
 * A send-only channel processor that adds nothing to the base send queue and rejects receiving.
 */
using System;
using System.Net.Sockets;

namespace Dratavo.SocketInterface
{
    public class OutgoingChannelProcessor : BaseChannelProcessor
    {
        /// <summary>
        /// Passes every argument through. type selects SendAsync for Tcp and SendToAsync for any
        /// other type.
        /// </summary>
        public OutgoingChannelProcessor(BaseSocketInterface socketInterface, ISocketEventArgsPool socketEventArgsPool, SocketAsyncEventArgs e, ChannelType type, Socket socket)
            : base(socketInterface, socketEventArgsPool, e, type, socket) { }
        
        public override void ProcessReceive(SocketAsyncEventArgs e)
        {
            //Outgoing channels send outgoing data and should never receive
            throw new NotSupportedException("Outgoing channels cannot receive data.");
        }
    }
}
