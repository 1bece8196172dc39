/*
 * Describes why a socket disconnected; the SocketError constructor fixes Reason to SocketError,
 * while the reason constructor leaves SocketError at its default, Success.
 */
using System;
using System.Net.Sockets;

namespace Dratavo.SocketInterface
{
    public enum SocketDisconnectReason
    {
        SocketError,
        ProcessingError,
        NotAuthenticated,
        NoData,
        NoDataReceived
    }

    public class SocketDisconnectEventArgs : EventArgs
    {
        public SocketDisconnectEventArgs(SocketError socketError)
        {
            Reason = SocketDisconnectReason.SocketError;
            SocketError = socketError;
        }

        public SocketDisconnectEventArgs(SocketDisconnectReason reason)
        {
            Reason = reason;
        }

        public SocketDisconnectReason Reason { get; private set; }

        public SocketError SocketError { get; private set; }
    }
}
