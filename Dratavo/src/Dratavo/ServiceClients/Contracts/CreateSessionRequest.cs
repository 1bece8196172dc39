using System;
using ProtoBuf;

namespace Dratavo.ServiceClients.Contracts
{
    public class CreateSessionRequest
    {
        public CreateSessionRequest()
        {
        }

        /// <summary>
        /// MachineKey of the machine resistering a device which is used for billing
        /// </summary>
        public Guid MachineKey { get; set; }

        /// <summary>
        /// Platform device type used for notifications
        /// </summary>
        public DevicePlatform Platform { get; set; }

        /// <summary>
        /// Device id of the device for notifications
        /// </summary>
        public string DeviceID { get; set; }

        /// <summary>
        /// PushKit ID of the device for voip notifications
        /// </summary>
        public string PushKitToken { get; set; }
    }
}
