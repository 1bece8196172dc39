using System;
using System.IO;
using System.Security.Cryptography;

namespace Dratavo.SocketInterface
{
    public static class CryptoHelper
    {
        /// <summary>
        /// Encrypts the message. A fresh random initialization vector is
        /// generated and written in front of the encrypted data.
        /// </summary>
        /// <param name="algo">The algorithm containing the key to encrypt with</param>
        /// <param name="message">The message to encrypt</param>
        public static byte[] Encrypt(this SymmetricAlgorithm algo, byte[] message)
        {
            algo.GenerateIV();
            byte[] iv = algo.IV;
            int bufferSize = ((message.Length + (iv.Length * 2)) / iv.Length) * iv.Length;

            using (var cipherStream = new MemoryStream(bufferSize))
            {
                cipherStream.Write(iv, 0, iv.Length);

                using (ICryptoTransform encryptor = algo.CreateEncryptor())
                {
                    using (var cryptoStream = new CryptoStream(cipherStream, encryptor, CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(message, 0, message.Length);
                        cryptoStream.FlushFinalBlock();

                        //Get array and resize if needed
                        var encrypted = cipherStream.GetBuffer();

                        //Chop off the unused bytes which MemoryStream adds to fit our capacity
                        if (encrypted.Length != cipherStream.Length)
                        {
                            Array.Resize(ref encrypted, (int)cipherStream.Length); //Now we should have the correct array size
                        }

                        return encrypted;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the initialization vector from the start of the message and
        /// returns the decrypted message.
        /// </summary>
        /// <param name="algo">The algorithm containing the key to decrypt with</param>
        /// <param name="message">The message to decrypt</param>
        public static byte[] Decrypt(this SymmetricAlgorithm algo, byte[] message)
        {            
            using (var cipherStream = new MemoryStream(message))
            {
                //Get initialization vector
                var iv = new byte[algo.BlockSize / 8];
                cipherStream.Read(iv, 0, iv.Length);
                algo.IV = iv;

                using (var cryptoTransform = algo.CreateDecryptor())
                {
                    using (var cryptoStream = new CryptoStream(cipherStream, cryptoTransform, CryptoStreamMode.Read))
                    {
                        return ReadToEnd(cryptoStream, message.Length);
                    }
                }
            }
        }

        private static byte[] ReadToEnd(Stream stream, int bufferSize)
        {
            byte[] readBuffer = new byte[bufferSize];

            int totalBytesRead = 0;
            int bytesRead;

            while ((bytesRead = stream.Read(readBuffer, totalBytesRead, readBuffer.Length - totalBytesRead)) != 0)
            {
                totalBytesRead += bytesRead;

                if (totalBytesRead >= readBuffer.Length)
                {
                    Array.Resize(ref readBuffer, readBuffer.Length* 2);
                }
            }

            //Resize buffer down to total bytes read
            if (totalBytesRead < readBuffer.Length)
            {
                Array.Resize(ref readBuffer, totalBytesRead);
            }

            return readBuffer;
        }

        private static readonly byte[] SshRsaPrefix = new byte[]{
            0x00, 0x00, 0x00, 0x07, 0x73, 0x73, 0x68, 0x2D, 0x72, 0x73, 0x61
        };
    }
}
