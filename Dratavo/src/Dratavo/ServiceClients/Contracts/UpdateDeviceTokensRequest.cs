using ProtoBuf;

namespace Dratavo.ServiceClients.Contracts
{
    public class UpdateDeviceTokensRequest
    {
        public UpdateDeviceTokensRequest()
        {
        }

        /// <summary>
        /// Device id of the device for notifications
        /// </summary>
        public string DeviceID { get; set; }

        /// <summary>
        /// PushKit ID of the device for voip notifications
        /// </summary>
        public string PushKitID { get; set; }
    }
}
