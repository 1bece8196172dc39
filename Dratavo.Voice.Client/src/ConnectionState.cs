/*
 * Names the stages of a voice connection, numbered 1 to 5.
 */
namespace Dratavo.Voice.Client
{
    public enum ConnectionState
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 matches no member.
        /// </summary>
        Disconnected = 1,
        Connecting,
        Joining,
        Handshaking,
        Connected
    }
}
