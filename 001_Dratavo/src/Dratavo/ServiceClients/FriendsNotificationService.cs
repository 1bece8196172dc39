using WebSocket4Net;

namespace Dratavo.ServiceClients
{
    public static partial class FriendsNotificationService
    {
        private class WebSocketMessage
        {
            public long TypeID;
            public object Body;

            public WebSocketMessage()
            {

            }
        }
    }
}
