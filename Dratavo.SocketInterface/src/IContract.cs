/*
 * Builds a session's Message from a contract with a given cipher.
 */
using System.Security.Cryptography;

namespace Dratavo.SocketInterface
{
    public interface IContract
    {
        Message ToMessage(int sessionID, SymmetricAlgorithm encryptionAlgorithm);
    }
}
