/*
 * Receive loop for the UDP channel, where each datagram must hold exactly one whole message. It
 * copies the datagram, re-arms the next receive at once, then parses header and body from the copy
 * and raises the message. Short or incomplete datagrams are dropped, and parse errors are logged
 * but never disconnect the client.
 */
using System;
using System.Net.Sockets;

namespace Dratavo.SocketInterface
{
    public class IncomingUdpChannelProcessor : BaseChannelProcessor
    {
        public IncomingUdpChannelProcessor(BaseSocketInterface socketInterface, ISocketEventArgsPool socketEventArgsPool, SocketAsyncEventArgs e, Socket socket)
            : base(socketInterface, socketEventArgsPool, e, ChannelType.Udp, socket)
        { }

        public override void ProcessReceive(SocketAsyncEventArgs e)
        {
            var tempInterface = _socketInterface;

            // A connection that is already disconnecting stops the loop without re-arming.
            if (tempInterface == null || tempInterface.IsDisconnecting)
            {
                return;
            }

            // A socket error disconnects the client. This return sits outside the try, so no new
            // receive is started.
            if (e.SocketError != SocketError.Success)
            {
                tempInterface.RaiseDisconnect(e.SocketError);
                return;
            }

            //Start the next receive from within a safe finally block, no matter what errors occur.
            var receiveStarted = false;
            
            try
            {
                //Ensure we have data
                if (e.BytesTransferred == 0)
                {
                    return;
                }

                var data = new byte[e.BytesTransferred];
                
                Buffer.BlockCopy(e.Buffer, e.Offset, data, 0, e.BytesTransferred);

                // Re-armed as soon as the data is copied, so the buffer slice can take the next
                // datagram while this one is parsed.
                StartReceive(e);
                receiveStarted = true;

                //A UDP message must be at least the size of the header
                if (data.Length < MessageHeader.HeaderSize)
                {
                    return;
                }

                var message = Message.FromIncoming();
                var indexAdjustment = message.AddHeaderData(data, 0);
                // Bytes beyond the header's TotalSize are ignored, because AddIncomingData copies
                // at most ReceiveBytesRemaining.
                indexAdjustment += message.AddIncomingData(data, indexAdjustment);

                //A datagram shorter than the size its header gives is dropped
                if (!message.IsReceiveComplete)
                {
                    return;
                }

                tempInterface.RaiseMessageReceived(message);

                Trace("ProcessReceive");
            }
            catch (Exception ex)
            {
                Logging.Logger.Error(ex, "IncomingUdpChannelProcessor ProcessReceive error", new { e.BytesTransferred });
            }
            finally
            {
                // Re-arms the receive in the zero-byte case and after any exception thrown before
                // the early re-arm.
                if (!receiveStarted)
                {
                    StartReceive(e);
                }
            }
        }
    }
}
