using System;
using Dratavo.SocketInterface.Exceptions;

namespace Dratavo.SocketInterface
{
	public class MessageHeader
	{
		/// <summary>
		///     C-tor.
		/// </summary>
		public MessageHeader()
		{
		}

		/// <summary>
		///     C-tor.
		/// </summary>
		public MessageHeader(int sessionID, int bodySize, int messageType, bool isSerialized)
		{
			ClientID = sessionID;
			BodySize = bodySize;
			MessageType = messageType;
			IsSerialized = isSerialized;

			Buffer.BlockCopy(BitConverter.GetBytes(ClientID), 0, _buffer, 0, 4);
			Buffer.BlockCopy(BitConverter.GetBytes(BodySize), 0, _buffer, 4, 4);
			Buffer.BlockCopy(BitConverter.GetBytes(MessageType), 0, _buffer, 8, 4);
			Buffer.BlockCopy(BitConverter.GetBytes(IsSerialized), 0, _buffer, 12, 1);

			_bytesRead = HeaderSize;
		}

		public bool IsComplete
		{
			get { return (_bytesRead == HeaderSize); }
		}

		public int ClientID { get; set; }

		/// <summary>
		///     The number of bytes in the body of the packet. This should not include the header or footer bytes!!
		/// </summary>
		public int BodySize { get; set; }

		public int MessageType { get; set; }
		public bool IsSerialized { get; set; }

		/// <summary>
		///     Returns the total size of this message. The header is 13 bytes plus BodySize.
		/// </summary>
		public int TotalSize
		{
			get
			{
				return MessageHeader.HeaderSize + BodySize;
			}
		}

		/// <summary>
		///     Returns a FIXED SIZE initialized buffer.
		/// </summary>
		public byte[] GetBytes()
		{
			return _buffer;
		}

		/// <summary>
		///     Accepts as many bytes as necessary to complete the header, and returns the number that were actually added.
		///     Once the header is filled, the header fields are parsed from it.
		/// </summary>
		public int AddIncomingData(byte[] bytes, int startingIndex)
		{
			// If you're adding bytes and the header is full, then something tried to add bytes from
			// the future, which is bad.
			if (IsComplete)
			{
				throw new Exception("Cannot add header data. It is already complete!");
			}

			// This will always start at the beginning because we haven't completed the header, by definition.
			var payloadBytesStartAt = 0;
			while (_bytesRead < HeaderSize)
			{
				Buffer.BlockCopy(bytes, startingIndex + payloadBytesStartAt, _buffer, _bytesRead, 1);
				payloadBytesStartAt++;
				_bytesRead++;

				// Did we hit the end of a buffer?
				if ((startingIndex + payloadBytesStartAt) >= bytes.Length)
				{
					break;
				}
			}

			if (IsComplete)
			{
				ParseHeader(bytes, startingIndex);
			}

			return payloadBytesStartAt;
		}

		internal const int HeaderSize = 13; // 4 bytes SessionID, 4 bytes Size, 4 bytes type, 1 byte serialized flag (4+4+4+1 = 13)

		private readonly byte[] _buffer = new byte[HeaderSize];

		private int _bytesRead;

		private void ParseHeader(byte[] deliveredBytes, int startingIndex)
		{
			ClientID = BitConverter.ToInt32(_buffer, 0);
			BodySize = BitConverter.ToInt32(_buffer, 4);
			MessageType = BitConverter.ToInt32(_buffer, 8);
			IsSerialized = BitConverter.ToBoolean(_buffer, 12);

			// Validate message size;
			if ((BodySize < 1) || (BodySize > 1024000))
			{
				var msg = "Total body size is not within the valid range: " + BodySize + ". It must be between 1 and 1,024,000 bytes!";
				throw new HeaderParseException(msg);
			}
		}
	}
}
