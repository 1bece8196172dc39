using System;

namespace Dratavo.SocketMessages
{
	/// <summary>
	/// Exception to be thrown when a contract fails to parse from a message.
	/// </summary>
	public class ContractParserException : Exception
	{
		/// <inheritdoc />
		public ContractParserException(string message) : base(message)
		{
		}
	}
}
