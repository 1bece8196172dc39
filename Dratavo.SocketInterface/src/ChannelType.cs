/*
 * Marks whether a channel runs over TCP or UDP.
 */
namespace Dratavo.SocketInterface
{
    public enum ChannelType
    {
        Tcp,
        Udp
    }
}
