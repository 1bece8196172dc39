/*
 * Wraps four group and vanity-URL operations, each sent as one POST through the base client, with
 * the argument as the request body. The URL given at construction goes to the base constructor.
 */
using System;
using System.Net.Http;

namespace Dratavo.ServiceClients
{
    public class GroupsApiService : BaseWebServiceClient
    {
        public GroupsApiService(string url) : base(url) { }

        /// <summary>
        /// The server ID fills the route's group segment.
        /// </summary>
        public ServiceResponse SetServerFeatured(Guid serverID, bool isFeatured) => Post($"groups/api/{serverID}/featured", body: isFeatured);

        public ServiceResponse AddOwner(Guid groupID, int userID) => Post($"groups/api/{groupID}/members/owners", body: userID);

        /// <summary>
        /// The whole array goes as one body in a single request.
        /// </summary>
        public ServiceResponse BlacklistVanityUrls(string[] urlsToBlacklist) => Post("groups/api/vanity-urls/blacklists", body: urlsToBlacklist);

        public ServiceResponse ReserveVanityUrls(string[] urlsToReserve) => Post("groups/api/vanity-urls/reserves", body: urlsToReserve);
    }
}
