/*
 * Plain settable notice carrying group, friend and conversation identifiers plus a timestamp;
 * nothing here checks or requires any of them.
 */
using System;

namespace Dratavo.ServiceClients.Contracts
{
	public class ConversationReadNotification
	{
		public ConversationReadNotification()
		{

		}
		public Guid GroupID {
			get;
			set;
		}
		public int FriendID {
			get;
			set;
		}
		public DateTime Timestamp {
			get;
			set;
		}
		public String ConversationID {
			get;
			set;
		}
	}
}
