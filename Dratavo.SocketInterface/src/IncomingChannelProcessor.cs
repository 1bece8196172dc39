/*
 * Receive loop for the TCP channel. Each completed read passes an authentication gate and error
 * checks, then goes to ProcessIncomingData. The next read starts only when the current one was
 * processed without error; every failure path disconnects the client instead.
 */
using System;
using System.Net.Sockets;
using System.Security.Cryptography;
using Dratavo.Logging;
using Dratavo.SocketInterface.Exceptions;

namespace Dratavo.SocketInterface
{
    public class IncomingChannelProcessor : BaseChannelProcessor
    {
        /// <summary>
        /// True until the first read is processed. That read is allowed before authentication, and
        /// any later read while unauthenticated disconnects the client.
        /// </summary>
        private bool _isInitiatingCall = true;

        public IncomingChannelProcessor(BaseSocketInterface socketInterface, ISocketEventArgsPool socketEventArgsPool, SocketAsyncEventArgs e, ChannelType type, Socket socket) 
            : base(socketInterface, socketEventArgsPool, e, type, socket) { }

        public override void ProcessReceive(SocketAsyncEventArgs e)
        {
            Trace("ProcessReceive");
            
            lock(_syncRoot)
            {
                if (!_isAlive || _socketInterface == null) return;

                try
                {
                    //Prevent clients from sending us data beyond just what we require to identify a new session
                    if (!_isInitiatingCall && !_socketInterface.IsAuthenticated)
                    {
                        _socketInterface.RaiseDisconnect(SocketDisconnectReason.NotAuthenticated);
                        return;
                    }

                    if (e.SocketError != SocketError.Success)
                    {
                        _socketInterface.RaiseDisconnect(e.SocketError);
                        return;
                    }

                    // A successful zero-byte read means the peer closed the connection.
                    if (e.BytesTransferred == 0)
                    {
                        _socketInterface.RaiseDisconnect(SocketDisconnectReason.NoData);
                        return;
                    }

                    // Cleared before parsing, so a parse failure in the first read counts as a
                    // later read in the catch below.
                    _isInitiatingCall = false;
                    ProcessIncomingData(e);
                }
                catch (HeaderParseException ex)
                {
                    if (_socketInterface != null)
                    {
                        // The failure is logged only on the first read or for an authenticated
                        // client, but the client is disconnected in every case.
                        if (_isInitiatingCall || _socketInterface.IsAuthenticated)
                        {
                            Logger.Warn(ex, "The message header failed to parse during 'ProcessReceive' operation on the socket interface. The socket will be disconnected.", new 
                            { _socketInterface.IsAuthenticated, _isInitiatingCall });
                        }

                        _socketInterface.RaiseDisconnect(SocketDisconnectReason.ProcessingError);
                    }

                    return;
                }
                catch(Exception ex)
                {
                    Logger.Error(ex, "An unhandled exception during the 'ProcessReceive' operation on the socket interface. The socket will be disconnected.");

                    if (_socketInterface != null)
                    {
                        _socketInterface.RaiseDisconnect(SocketDisconnectReason.ProcessingError);
                    }

                    return;
                }
            }

            // Called outside the lock, because StartReceive takes _syncRoot itself and may call
            // back into ProcessReceive synchronously.
            StartReceive(e);
        }
    }
}
