using Common.Net.Http;
using System;
using System.Net.Http;

namespace Dratavo.ServiceClients
{
    public class GroupsApiService : BaseWebServiceClient
    {
        public GroupsApiService(string url) : base(url) { }

        public ServiceResponse SetServerFeatured(Guid serverID, bool isFeatured) => Post($"groups/api/{serverID}/featured", data: isFeatured);

        public ServiceResponse AddOwner(Guid groupID, int userID) => Post($"groups/api/{groupID}/members/owners", data: userID);

        public ServiceResponse BlacklistVanityUrls(string[] urlsToBlacklist) => Post("groups/api/vanity-urls/blacklists", data: urlsToBlacklist);

        public ServiceResponse ReserveVanityUrls(string[] urlsToReserve) => Post("groups/api/vanity-urls/reserves", data: urlsToReserve);
    }
}
