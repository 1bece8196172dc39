/*
 * Voice packet packed by hand rather than by ProtoBuf: ToMessage writes a 20-byte header (sender
 * ID, sequence number, 64-bit timestamp, data length) followed by the voice bytes, and
 * ParseMessage reads that same layout back. BitConverter uses the machine's byte order, so both
 * ends must share it.
 */
using System;
using System.Security.Cryptography;
using Dratavo.SocketInterface;
using Dratavo.SocketMessages;

namespace Dratavo.Voice.Contracts
{
    public class TransmitNotification : Contract<TransmitNotification>
    {
        public int SenderID { get; set; }

        public uint SequenceNumber { get; set; }

        public Int64 Timestamp { get; set; }

        public int VoiceDataLength { get; set; }

        public byte[] VoiceData { get; set; }

        public override Message ToMessage(int sessionID = 0, SymmetricAlgorithm encryptionAlgorithm = null)
        {
            // The length field is rewritten from the array on each send, so a stale
            // VoiceDataLength never reaches the wire, and VoiceData must be set before this is
            // called.
            this.VoiceDataLength = this.VoiceData.Length;
            // Offsets are 0 sender, 4 sequence, 8 timestamp, 16 length and 20 data, so 160 voice
            // bytes give a 180-byte body.
            byte[] messageBody = new byte[20 + this.VoiceData.Length];

            Buffer.BlockCopy(BitConverter.GetBytes(this.SenderID), 0, messageBody, 0, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(this.SequenceNumber), 0, messageBody, 4, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(this.Timestamp), 0, messageBody, 8, 8);
            Buffer.BlockCopy(BitConverter.GetBytes(this.VoiceDataLength), 0, messageBody, 16, 4);
            Buffer.BlockCopy(this.VoiceData, 0, messageBody, 20, this.VoiceData.Length);

            return Message.FromOutgoing(
                sessionID,
                messageBody,
                MessageType,
                isSerialized: false);
        }

        public override void ParseMessage(Message message)
        {
            byte[] body = message.GetBody();
            if (body.Length < 20)
            {
                throw new ContractParserException("Invalid message body (Too small). Total Bytes: " + body.Length);
            }

            this.SenderID = BitConverter.ToInt32(body, 0);
            this.SequenceNumber = BitConverter.ToUInt32(body, 4);
            this.Timestamp = BitConverter.ToInt64(body, 8);
            this.VoiceDataLength = BitConverter.ToInt32(body, 16);
            // The header length must match exactly what follows it: a 180-byte body needs a length
            // of 160, while 200 or a negative value throws.
            if (this.VoiceDataLength < 0 || body.Length - 20 != this.VoiceDataLength)
            {
                throw new ContractParserException("Invalid voice packet size (Does not match header). Total Bytes: " + this.VoiceDataLength);
            }

            this.VoiceData = new byte[this.VoiceDataLength];

            Buffer.BlockCopy(body, 20, this.VoiceData, 0, this.VoiceDataLength);
        }
    }
}
