/*
 * An exception type that IncomingChannelProcessor treats as a header parse failure, and it
 * disconnects the client.
 */
using System;

namespace Dratavo.SocketInterface.Exceptions
{
    public class HeaderParseException : Exception
    {
        public HeaderParseException(string message) : base(message)
        {
        }
    }
}
