using System;

namespace Dratavo.SocketMessages
{
	/// <summary>
	/// Marks a contract type whose messages are encrypted.
	/// </summary>
	public class EncryptedContractAttribute : Attribute
	{
	}
}
