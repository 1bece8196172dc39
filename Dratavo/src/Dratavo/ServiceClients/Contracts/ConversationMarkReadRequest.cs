/*
 * Plain settable request pairing a conversation ID with a timestamp; neither value is checked or
 * required.
 */
using System;
namespace Dratavo.ServiceClients.Contracts
{
	public class ConversationMarkReadRequest
	{
		public ConversationMarkReadRequest()
		{
		}

		public String ConversationID {
			get;
			set;
		}
		public DateTime Timestamp {
			get;
			set;
		}
	}
}
