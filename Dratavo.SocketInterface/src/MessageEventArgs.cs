/*
 * Wraps one Message in EventArgs for event handlers; the message is set once at construction and
 * is read-only from outside.
 */
using System;

namespace Dratavo.SocketInterface
{
	/// <summary>
	/// Event arguments carrying a message
	/// </summary>
	public class MessageEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MessageEventArgs"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public MessageEventArgs(Message message)
		{
			// Only assignment of Message; null is stored unchecked.
			Message = message;
		}

		/// <summary>
		/// Gets the message.
		/// </summary>
		/// <value>
		/// The message.
		/// </value>
		public Message Message { get; private set; }
	}
}
