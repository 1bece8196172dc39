using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Dratavo.Logging;
using Dratavo.MurmurHash;
using Dratavo.SocketInterface;
using ProtoBuf;

namespace Dratavo.SocketMessages
{
	/// <summary>
	/// Provides methods for serializing and de-serializing messages.
	/// </summary>
	public abstract class Contract<T> : IContract
	{
		/// <summary>
		/// Gets the header type for this contract type.
		/// </summary>
		public static int MessageType;

		/// <summary>
		/// Gets the header value indicating whether this contract type is serialized.
		/// </summary>
		public static bool IsSerialized;

		/// <summary>
		/// Gets the header value indicating whether this contract type is encrypted.
		/// </summary>
		public static bool IsEncrypted;

		static Contract()
		{
			byte[] data = Encoding.ASCII.GetBytes(typeof(T).FullName);
			uint hash = MurmurHash2.GetHashCode(ref data, data.Length, 1);
			Contract<T>.MessageType = (int)hash;

			Contract<T>.IsSerialized = System.Attribute.GetCustomAttributes(typeof(T), typeof(ProtoContractAttribute)).Any();
			Contract<T>.IsEncrypted = System.Attribute.GetCustomAttributes(typeof(T), typeof(EncryptedContractAttribute)).Any();

			try
			{
				if (Contract<T>.IsSerialized)
					ContractSerializer.PrepareSerializer<T>();
			}
			catch (Exception e)
			{
				Logger.Error(e, "Failed to prepare serializers.");
			}
		}

		/// <summary>
		/// Converts the contract into a message that can be sent.
		/// </summary>
		/// <param name="sessionID">The session ID corresponding to the session in which the message will be sent.</param>
		/// <param name="encryptionAlgorithm">
		/// The <see cref="SymmetricAlgorithm" /> to be used to encrypt the message if it is marked
		/// encrypted.
		/// </param>
		public virtual Message ToMessage(int sessionID = 0, SymmetricAlgorithm encryptionAlgorithm = null)
		{
			byte[] data;
			using (MemoryStream memory = new MemoryStream())
			{
				memory.Position = 0;
				ContractSerializer.Serialize(memory, this);
				data = memory.ToArray();
			}

			if (Contract<T>.IsEncrypted && encryptionAlgorithm != null)
			{
				data = CryptoHelper.Encrypt(encryptionAlgorithm, data);
			}

			if (data.Length == 0)
			{
				throw new InvalidOperationException("Serialized data for type '" + typeof(T).Name + "' is empty!");
			}

			if (data.Length > 1024000)
			{
				Logger.Warn("Message created that larger than the maximum configured message size. Size: " + data.Length +
										" bytes. Type: " + typeof(T).Name);
			}

			return Message.FromOutgoing(sessionID, data, Contract<T>.MessageType, Contract<T>.IsSerialized);
		}

		/// <summary>
		/// If this object is not a serialized contract, this should be overidden to implement parsing the message manually.
		/// </summary>
		public virtual void ParseMessage(Message message)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Override to run contract validation on after parsing a contract. If this returns false the contract will be
		/// discarded before dispatching.
		/// </summary>
		public virtual bool Validate()
		{
			return true;
		}

		/// <summary>
		/// Returns an object built from the data of the provided <see cref="Message" /> instance.
		/// </summary>
		/// <param name="message">The <see cref="Message" /> being parsed.</param>
		/// <param name="encryptionAlgorithm">
		/// The <see cref="SymmetricAlgorithm" /> to be used to decrypt the message if it is marked
		/// encrypted.
		/// </param>
		public static T FromMessage(Message message, SymmetricAlgorithm encryptionAlgorithm = null)
		{
			T contact;

			byte[] data = message.GetBody();
			if (Contract<T>.IsEncrypted && encryptionAlgorithm != null)
			{
				data = CryptoHelper.Decrypt(encryptionAlgorithm, data);
			}

			using (MemoryStream memory = new MemoryStream(data))
			{
				memory.Position = 0;
				contact = ContractSerializer.Deserialize<T>(memory);
			}

			return contact;
		}
	}
}
