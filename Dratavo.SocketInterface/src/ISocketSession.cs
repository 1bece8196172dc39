/*
 * Exposes the symmetric algorithm a session encrypts with.
 */
using System.Security.Cryptography;

namespace Dratavo.SocketInterface
{
    public interface ISocketSession
    {
        SymmetricAlgorithm EncryptionAlgorithm { get; }
    }
}
