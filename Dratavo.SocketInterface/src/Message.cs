/*
 * Holds one framed message as a single buffer of header bytes followed by the body. An incoming
 * message starts empty: header bytes arrive through AddHeaderData, which calls InitializeBody once
 * the header is complete, and body bytes arrive through AddIncomingData until IsReceiveComplete.
 * An outgoing message is built whole by FromOutgoing, then streamed by WriteOutgoingData in chunks
 * of at most 512 bytes while IsSendComplete tracks progress. Dispose only releases the buffer,
 * after which GetBody and AddIncomingData throw.
 */
using System;
using System.Net.Sockets;

namespace Dratavo.SocketInterface
{
    public class Message : IDisposable
    {
        #region Fields

        private byte[] _buffer;
        /// <summary>
        /// Write position in _buffer for incoming bytes. InitializeBody moves it past the header.
        /// </summary>
        private int _incomingIndex;
        private bool _bodyIsInitialized;
        /// <summary>
        /// Bytes already confirmed sent. WriteOutgoingData advances it; IsSendComplete only reads
        /// it.
        /// </summary>
        private int _totalBytesSent;

        #endregion

        public MessageHeader Header { get; set; }

        private Message(MessageHeader header)
        {
            Header = header;
        }

        public static Message FromIncoming()
        {
            return new Message(new MessageHeader());
        }

        /// <summary>
        /// Returns how many bytes of data, counted from startingIndex, the header consumed. The
        /// caller advances its own index by that count.
        /// </summary>
        public int AddHeaderData(byte[] data, int startingIndex)
        {
            if (Header == null)
            {
                throw new ArgumentException("Header is null!");
            }

            var dataBytesUsed = Header.AddIncomingData(data, startingIndex);

            if (Header.IsComplete)
            {
                InitializeBody();
            }

            return dataBytesUsed;
        }

        public static Message FromOutgoing(int sessionID, byte[] body, int messageType, bool isSerialized, BaseChannelProcessor parentChannel = null)
        {
            var message = new Message(new MessageHeader(sessionID, body.Length, messageType, isSerialized));
            message.SetOutgoingData(body);
            return message;
        }

        public void Dispose()
        {
            _buffer = null;
        }

        public byte[] GetBody()
        {
            if (_buffer == null)
            {
                throw new InvalidOperationException("GetBytes() cannot be called, when _buffer is null!");
            }

            var body = new byte[Header.BodySize];

            Buffer.BlockCopy(_buffer, MessageHeader.HeaderSize, body, 0, Header.BodySize);

            return body;
        }

        public void InitializeBody()
        {
            if (_bodyIsInitialized)
            {
                throw new Exception("Body already initialized!");
            }

            if (Header == null)
            {
                throw new Exception("header is null!");
            }

            if (!Header.IsComplete)
            {
                throw new Exception("header is not complete!");
            }

            if (Header.BodySize < 1)
            {
                throw new Exception("Message BodySize property must be at least one byte. It has been parsed as being " + Header.BodySize + " bytes!");
            }

            if(Header.TotalSize > 1024000) 
            {
                throw new Exception("Message TotalSize property cannot be larger than the maximum defined message size of " + 1024000 + " bytes. It has been parsed as being " + Header.TotalSize + " bytes!");
            }

            //For outgoing messages Header.GetBytes() has alread been written to the buffer
            _buffer = new byte[Header.TotalSize];
            _bodyIsInitialized = true;
            // Copies the header into the start of the buffer and advances _incomingIndex, so
            // ReceiveBytesRemaining then counts only the body bytes still to arrive.
            AddIncomingData(Header.GetBytes(), 0);
        }

        public void SetOutgoingData(byte[] data)
        {
            _buffer = new byte[Header.TotalSize];
            //We get bytes relative to 0, rather than at an index
            Buffer.BlockCopy(Header.GetBytes(), 0, _buffer, 0, MessageHeader.HeaderSize);
            Buffer.BlockCopy(data, 0, _buffer, MessageHeader.HeaderSize, data.Length);

            //For outgoing messages, body will be ready
            _bodyIsInitialized = true;
        }

        /// <summary>
        /// Copies as much of data as fits in the rest of the message and returns the count used.
        /// Example: with 100 bytes remaining and 512 available from index 0, it copies 100 and
        /// returns 100, leaving the other 412 for the next message.
        /// </summary>
        public int AddIncomingData(byte[] data, int startingIndex = 0)
        {
            if (!_bodyIsInitialized || _buffer == null)
            {
                throw new Exception("Body must be initialized!");
            }

            var bytesLeftToCopy = data.Length - startingIndex;

            if (bytesLeftToCopy > ReceiveBytesRemaining)
            {
                bytesLeftToCopy = ReceiveBytesRemaining;
            }

            Buffer.BlockCopy(data, startingIndex, _buffer, _incomingIndex, bytesLeftToCopy);

            _incomingIndex += bytesLeftToCopy;

            //Adjustment for the size we added equals the bytes we used from "data"
            return bytesLeftToCopy;
        }

        /// <summary>
        /// bytesTransferred is the size of the chunk just sent and is added to the total before the
        /// next chunk is chosen. The next min(512, unsent) bytes are copied to initialOffset in e's
        /// buffer, and e's count is narrowed to match.
        /// </summary>
        public bool WriteOutgoingData(int initialOffset, SocketAsyncEventArgs e, int bytesTransferred)
        {
            _totalBytesSent += bytesTransferred;

            var totalToSend = _buffer.Length - _totalBytesSent;
            var amountToSend = totalToSend;

            if (totalToSend > 512)
            {
                amountToSend = 512;
            }

            Buffer.BlockCopy(_buffer, _totalBytesSent, e.Buffer, initialOffset, amountToSend);
            e.SetBuffer(initialOffset, amountToSend); //Setting the buffer length ensures we only send the minimum amount needed

            return true;
        }

        public int ReceiveBytesRemaining
        {
            get
            {
                return Header.TotalSize - _incomingIndex;
            }
        }

        public bool IsReceiveComplete
        {
            get
            {
                return ReceiveBytesRemaining == 0;
            }
        }

        /// <summary>
        /// Checks whether the chunk just sent, added to the earlier total, reaches TotalSize,
        /// without changing _totalBytesSent.
        /// </summary>
        public bool IsSendComplete(int bytesTransferred)
        {
            return _totalBytesSent + bytesTransferred >= Header.TotalSize;
        }
    }
}
