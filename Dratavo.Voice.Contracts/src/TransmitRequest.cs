/*
 * Voice packet a client sends, packed by hand like TransmitNotification but with a 9-byte header:
 * a loopback flag byte, the sequence number and the data length, followed by the voice bytes.
 * ParseMessage also caps the payload at 1024 bytes, and Validate rejects empty packets.
 */
using System;
using System.Security.Cryptography;
using Dratavo.SocketInterface;
using Dratavo.SocketMessages;

namespace Dratavo.Voice.Contracts
{
    public class TransmitRequest : Contract<TransmitRequest>
    {
        public bool LoopbackEnabled { get; set; }

        public uint SequenceNumber { get; set; }

        public int VoiceDataLength { get; set; }

        // Uses 1KB for voice packet (allows for variable packet lengths)
        public byte[] VoiceData { get; set; }

        public override Message ToMessage(int sessionID = 0, SymmetricAlgorithm encryptionAlgorithm = null)
        {
            this.VoiceDataLength = this.VoiceData.Length;
            // Offsets are 0 loopback, 1 sequence, 5 length and 9 data, so 100 voice bytes give a
            // 109-byte body.
            byte[] messageBody = new byte[9 + this.VoiceData.Length];

            Buffer.BlockCopy(BitConverter.GetBytes(this.LoopbackEnabled), 0, messageBody, 0, 1);
            Buffer.BlockCopy(BitConverter.GetBytes(this.SequenceNumber), 0, messageBody, 1, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(this.VoiceDataLength), 0, messageBody, 5, 4);
            Buffer.BlockCopy(this.VoiceData, 0, messageBody, 9, this.VoiceData.Length);

            return Message.FromOutgoing(
                sessionID,
                messageBody,
                MessageType,
                isSerialized: false);
        }
        
        public override void ParseMessage(Message message)
        {
            byte[] body = message.GetBody();
            if (body.Length < 9)
            {
                throw new ContractParserException("Invalid message body (Too small). Total Bytes: " + body.Length);
            }

            // Any nonzero first byte reads as true.
            this.LoopbackEnabled = BitConverter.ToBoolean(body, 0);
            this.SequenceNumber = BitConverter.ToUInt32(body, 1);
            this.VoiceDataLength = BitConverter.ToInt32(body, 5);
            // Negative lengths pass this check but fail the next one, because 9 plus a negative
            // length is below 9 and the body here is at least 9 bytes long.
            if (this.VoiceDataLength > 1024)
            {
                throw new ContractParserException("Invalid voic e packet size (Too large). Total Bytes: " + this.VoiceDataLength);
            }

            if (body.Length != 9 + this.VoiceDataLength)
            {
                throw new ContractParserException("Invalid voice packet size (Does not match header). Total Bytes: " + this.VoiceDataLength);
            }

            this.VoiceData = new byte[this.VoiceDataLength];
            Buffer.BlockCopy(body, 9, this.VoiceData, 0, this.VoiceDataLength);
        }

        /// <summary>
        /// A zero-length packet passes ParseMessage but fails here.
        /// </summary>
        public override bool Validate()
        {
            return this.VoiceDataLength > 0 && this.VoiceData != null;
        }
    }
}
