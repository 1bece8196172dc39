/*
 * Takes SocketAsyncEventArgs instances back through Return.
 */
using System.Net.Sockets;

namespace Dratavo.SocketInterface
{
    public interface ISocketEventArgsPool
    {
        void Return(SocketAsyncEventArgs e);
    }
}
