/*
 * Wraps calls to the Dratavo service clients for sessions, profiles, friendships, calls, groups
 * and push settings, and reports each outcome as a bool. Each public method passes
 * Invoker.TryServiceInvoke the wrapper, an operation name and a delegate. The delegate calls one
 * endpoint on Services.Instance, fills its out status string and returns a bool, and the method
 * returns whatever TryServiceInvoke returns. Methods that yield data declare a local before the
 * call so the delegate can assign it, then copy it into an out parameter afterwards. Friend and
 * group lookups and the device identifiers come from Radium.
 */
using System;
using System.Collections.Generic;
using Dratavo.ServiceClients;
using Dratavo.ServiceClients.Contracts;

namespace Common
{
	/// <summary>
	/// Instances have no fields of their own; the only state is the static delegate cache below,
	/// which every instance shares.
	/// </summary>
	public class FriendsServiceWrapper
	{

		/// <summary>
		/// Built on the first UpdateDeviceTokens call and reused after that. The delegate reads the
		/// Radium values when it runs, not when it is built, so the cached copy still sends the
		/// current machine key, device ID and voice token.
		/// </summary>
		private static ServiceInvoke<string, bool> updateDeviceTokensInvoke;

		public FriendsServiceWrapper ()
		{
		}



		/// <summary>
		/// Creates a service session keyed by machine key and device ID, and always declares the
		/// platform as Android.
		/// </summary>
		public bool GetFriendsServiceSession(Guid machineKey, string deviceID, string voiceToken, out CreateSessionResponse response)
		{
			ServiceResponse<CreateSessionResponse> sessionResponse = null;
			var result = Invoker.TryServiceInvoke (this, "GetFriendsServiceSession", delegate (out string status) {
				sessionResponse = Dratavo.ServiceClients.Services.Instance.Session.Create (new CreateSessionRequest {
					MachineKey = machineKey,
					DeviceID = deviceID,
					Platform = DevicePlatform.Android
				});

				// bool.ToString yields "True" or "False", so every delegate that reports Success
				// this way sets status to one of those two strings.
				status = sessionResponse.Success.ToString ();
				return sessionResponse.Success;
			});

			// response comes from whatever the delegate stored, not from result. It can be
			// non-null even when the method returns false, and it is null if sessionResponse was
			// never assigned.
			response = sessionResponse != null ? sessionResponse.Response : null;
			return result;
		}

		public bool ChangeProfile(ChangeProfileRequest request)
		{
			return Invoker.TryServiceInvoke (this, "ChangeProfile", delegate (out string status) {
				var response = Services.Instance.Account.ChangeProfile (request);
				status = response.Success.ToString ();
				return response.Success;
			});
		}

		/// <summary>
		/// statusMessage defaults to an empty string, so CustomStatusMessage is non-null unless a
		/// caller passes null explicitly.
		/// </summary>
		public bool ChangeStatus(UserConnectionStatus status, Guid machineKey, string statusMessage = "")
		{
			return Invoker.TryServiceInvoke (this, "ChangeStatus", delegate (out string responseStatus) {
				var response = Services.Instance.Account.ChangeStatus (new ChangeStatusRequest {
					CustomStatusMessage = statusMessage,
					Status = status,
					MachineKey = machineKey
				});
				responseStatus = response.Success.ToString ();
				return response.Success;
			});
		}

		public bool GetProfile(int friendID, out Profile profile)
		{
			ServiceResponse<UserProfileNotification> response = null;
			var result = Invoker.TryServiceInvoke (this, "GetProfile", delegate (out string status) {
				response = Services.Instance.Users.Get (friendID);
				status = response.Success.ToString ();
				return response.Success;
			});

			// Unlike the session and call methods, profile is built only when the call reported
			// success. On false it is null, even if a response arrived.
			profile = result ? new Profile (response.Response) : null;
			return result;
		}

		public bool CallFriend(int friendID, Version apiVersion, out CallNotification response, bool shouldSendInvitation = true, bool shouldForce = false)
		{
			ServiceResponse<CallNotification> localResponse = null;
			bool result = Invoker.TryServiceInvoke (this, "CallFriend", delegate (out string status) {
				// The friend is looked up in Radium.FriendsService inside the delegate, so the
				// lookup also runs under TryServiceInvoke. Its conversation ID addresses the call,
				// and apiVersion.ToString() becomes ClientVersion; for example, new Version(2, 5)
				// gives "2.5".
				localResponse = Services.Instance.Calls.Conversation (Radium.FriendsService.GetFriendByID (friendID).ConversationId (), new ConversationCallRequest {
					ClientVersion = apiVersion.ToString(),
					SendInvitation = shouldSendInvitation,
					Force = shouldForce
				});

				status = localResponse.Success.ToString ();
				return localResponse.Success;
			});

			// Taken from the stored response regardless of result, the same way
			// GetFriendsServiceSession does it.
			response = localResponse != null ? localResponse.Response : null;
			return result;
		}

		/// <summary>
		/// The invite code identifies the call in progress, and friendID is the user added to it.
		/// </summary>
		public bool AddFriendToCall(int friendID, string currentCallInviteCode)
		{
			return Invoker.TryServiceInvoke (this, "AddFriendToCall", delegate (out string status) {
				var response = Services.Instance.Calls.AddFriendToCall (currentCallInviteCode, friendID);
				status = response.Success.ToString ();
				return response.Success;
			});
		}

		public bool RenameFriend(int friendID, string nickname)
		{
			return Invoker.TryServiceInvoke (this, "RenameFriend", delegate (out string status) {
				var response = Services.Instance.Friendships.RenameFriend (friendID, nickname);
				status = response.Success.ToString ();
				return response.Success;
			});
		}

		public bool RemoveFriend(Friend friend)
		{
			return Invoker.TryServiceInvoke (this, "RemoveFriend", delegate (out string status) {
				// The friend is identified to the service only by its UserID.
				var response = Services.Instance.Friendships.Unfriend (friend.UserID);
				status = response.Success.ToString ();
				return response.Success;
			});
		}

		public bool ToggleFavoriteFriend(Friend friend)
		{
			return Invoker.TryServiceInvoke (this, "ToggleFavoriteFriend", delegate (out string status) {
				ServiceResponse response = null;
				// The request depends on the friend's current flag: IsFavorite true sends
				// Unfavorite, and false sends Favorite. The Friend object itself is not changed
				// here.
				if (friend.IsFavorite) {
					response = Services.Instance.Friendships.Unfavorite (friend.UserID);
				} else {
					response = Services.Instance.Friendships.Favorite (friend.UserID);
				}
				status = response.Success.ToString ();
				return response.Success;
			});
		}

		public bool FindFriends(string term, int currentUserID, out List<FindFriendResult> results)
		{
			// Created before the call and always assigned to results, so results is never null. It
			// holds whatever entries were added before the delegate returned, and is empty when
			// the search failed or matched nothing.
			var localResults = new List<FindFriendResult> ();

			var result = Invoker.TryServiceInvoke (this, "FindFriends", delegate (out string status) {
				var response = Services.Instance.Friendships.Search (term);
				status = response.Success.ToString ();
				// Matches are gathered only when a payload exists and Success is true. They are
				// added in the order email, username, platform, then character. Any entry whose
				// UserID equals currentUserID is dropped, so searchers never see themselves.
				if (response.Response != null && response.Success) {
					foreach (EmailSearchContract email in response.Response.EmailMatches) {
						if (currentUserID != email.UserID) {
							localResults.Add (new EmailFindFriendResult (email));
						}
					}
					foreach (UsernameSearchContract username in response.Response.UserMatches) {
						if (currentUserID != username.UserID) {
							localResults.Add (new UsernameFindFriendResult (username));
						}
					}
					// PlatformMatches is checked for null before iterating; when it is null, the
					// platform matches are skipped.
					if (response.Response.PlatformMatches != null) {
						foreach (PlatformSearchContract platformResult in response.Response.PlatformMatches) {
							if (currentUserID != platformResult.UserID) {
								localResults.Add (new PlatformFindFriendResult (platformResult));
							}

						}
					}
					foreach (CharacterSearchContract character in response.Response.CharacterMatches) {
						if (currentUserID != character.UserID) {
							localResults.Add (new CharacterFindFriendResult (character));
						}
					}
				}
				return response.Success;
			});

			results = localResults;
			return result;
		}

		public bool DeclineFriendshipSuggestion(int friendID)
		{
			return Invoker.TryServiceInvoke (this, "DeclineFriendshipSuggestion", delegate (out string status) {
				var response = Services.Instance.FriendSuggestions.Decline (friendID);
				status = response.Success.ToString ();
				return response.Success;
			});
		}

		public bool GetMyFriendSuggestions(out ServiceResponse<FriendSuggestionContract[]> response)
		{
			ServiceResponse<FriendSuggestionContract[]> localResponse = null;
			var result = Invoker.TryServiceInvoke (this, "GetMyFriendSuggestions", delegate (out string status) {
				localResponse = Dratavo.ServiceClients.Services.Instance.FriendSuggestions.GetAll ();
				// Here success means a non-null payload rather than the Success flag, and status
				// is the literal "Success" or "Failure".
				status = localResponse.Response != null ? "Success" : "Failure";
				return localResponse.Response != null;
			});

			// The whole ServiceResponse is handed back, so callers can read more than the
			// suggestion array.
			response = localResponse;
			return result;
		}


		/// <summary>
		/// Returns the full ServiceResponse rather than only the flag. knownIdentity, the
		/// invitation message and the suggestion flag travel in the FriendshipRequest.
		/// </summary>
		public bool RequestFriendship(int friendID, string knownIdentity, out ServiceResponse response, string invitationMessage = "", bool isFromSuggestion = false)
		{
			ServiceResponse localResponse = null;
			var result = Invoker.TryServiceInvoke (this, "RequestFriendship", delegate (out string responseStatus) {
				localResponse = Services.Instance.Friendships.Create (friendID, new FriendshipRequest {
					KnownIdentity = knownIdentity,
					IsFromSuggestion = isFromSuggestion,
					InvitationMessage = invitationMessage
				});

				responseStatus = localResponse.Success.ToString ();
				return localResponse.Success;
			});
			response = localResponse;
			return result;
		}

	

		public bool ConfirmFriendship(int friendID)
		{
			return Invoker.TryServiceInvoke (this, "ConfirmFriendship", delegate (out string status) {
				// Confirms a friendship with the given user ID.
				var response = Services.Instance.Friendships.Confirm (friendID);
				status = response.Success.ToString ();
				return response.Success;
			});
		}

		public bool DeclineFriendship(int friendID, bool blockFutureRequests = false)
		{
			return Invoker.TryServiceInvoke (this, "DeclineFriendship", delegate (out string status) {
				var response = Services.Instance.Friendships.Decline (friendID);
				status = response.Success.ToString ();
				return response.Success;
			});
		}

		/// <summary>
		/// role is passed as a plain int to Servers.AddMemberRole; RemoveGroupUserRole takes the
		/// same three arguments for RemoveMemberRole.
		/// </summary>
		public bool AddGroupUserRole(Guid groupId, int userId, int role)
		{
			return Invoker.TryServiceInvoke (this, "AddGroupUserRole", delegate (out string status) {
				var response = Services.Instance.Servers.AddMemberRole (groupId, userId, role);
				status = response.Success.ToString ();
				return response.Success;
			});
		}

		public bool RemoveGroupUserRole(Guid groupId, int userId, int role)
		{
			return Invoker.TryServiceInvoke (this, "RemoveGroupUserRole", delegate (out string status) {
				var response = Services.Instance.Servers.RemoveMemberRole (groupId, userId, role);
				status = response.Success.ToString ();
				return response.Success;
			});
		}

		/// <summary>
		/// hasVanityBadge is sent as HasCustomVanityBadge, together with the new name and the
		/// colour value for the role identified by roleId.
		/// </summary>
		public bool ChangeGroupRole(Guid groupId, int roleId, string name, bool hasVanityBadge, int vanityColor)
		{
			return Invoker.TryServiceInvoke (this, "ChangeGroupRoleNames", delegate (out string status) {
				var response = Dratavo.ServiceClients.Services.Instance.Servers.ModifyRole (groupId, roleId, new ModifyGroupRoleRequest {
					Name = name,
					VanityColor = vanityColor,
					HasCustomVanityBadge = hasVanityBadge
				});
				status = response.Success.ToString ();
				return response.Success;
			});
		}

		/// <summary>
		/// Each optional argument defaults to null and is copied into the request unchanged.
		/// </summary>
		public bool ChangeGroupInfo(Guid groupID, bool? forcePushToTalk = null, string messageOfTheDay = null, string title = null)
		{
			return Invoker.TryServiceInvoke (this, "ChangeGroupInfo", delegate (out string status) {
				var response = Dratavo.ServiceClients.Services.Instance.Groups.Settings (groupID, new ModifyGroupSettingsRequest {
					MessageOfTheDay = messageOfTheDay,
					ForcePushToTalk = forcePushToTalk,
					Title = title
				});
				status = response.Success.ToString ();
				return response.Success;
			});	
		}

		public bool UpdateGroupNotificationSettings(Guid groupID, GroupNotificationPreferences preference)
		{
			return Invoker.TryServiceInvoke (this, "UpdateGroupNotificationSettings", delegate (out string status) {
				var response = Dratavo.ServiceClients.Services.Instance.Groups.ChangeNotificationPreferences(groupID, preference);
				status = response.Success.ToString ();
				return response.Success;
			});
		}

		public bool AddUsersToGroup(Guid groupID, int[] userIDs)
		{
			return Invoker.TryServiceInvoke (this, "AddUsersToGroup", delegate(out string status) {
				// The whole userIDs array goes to the service in one AddMembers request.
				var response = Services.Instance.Groups.AddMembers (groupID, userIDs);
				status = response.Success.ToString ();
				return response.Success;
			});
		}


		/// <summary>
		/// Role names default to "Member" and "Owner", and recipientUserIDs is forwarded as given,
		/// including null. groupNotification is null if no response was stored.
		/// </summary>
		public bool CreateGroup(string title, out GroupNotification groupNotification, int[] recipientUserIDs = null, string memberRoleName = "Member", string ownerRoleName = "Owner")
		{
			ServiceResponse<GroupNotification> response = null;
			var result = Invoker.TryServiceInvoke (this, "CreateGroup", delegate (out string status) {
				response = Services.Instance.Groups.Create (new CreateGroupRequest {
					Title = title,
					MemberRoleName = memberRoleName,
					OwnerRoleName = ownerRoleName,
					RecipientsUserIDs = recipientUserIDs
				});
				status = response.Success.ToString ();
				return response.Success;
			});
			groupNotification = response != null ? response.Response : null;
			return result;
		}

		public bool GetGroupDetails(Guid groupID, bool showDeletedChannels, out GroupNotification groupNotification)
		{
			ServiceResponse<GroupNotification> response = null; 
			var result = Invoker.TryServiceInvoke (this, "GetGroupDetails", delegate (out string status) {
				// showDeletedChannels is forwarded unchanged to the details request.
				response = Services.Instance.Groups.Details (groupID, showDeletedChannels);
				status = response.Success.ToString ();
				return response.Success;
			});

			groupNotification = response != null ? response.Response : null;
			return result;
		}

		public bool ToggleFavoriteGroup(Group group)
		{
			return Invoker.TryServiceInvoke (this, "ToggleFavoriteGroup", delegate (out string status) {
				ServiceResponse response = null;
				// As with friends, the group's current IsFavorite flag chooses Unfavorite or
				// Favorite, and the Group object is left unchanged.
				if (group.IsFavorite) {
					response = Dratavo.ServiceClients.Services.Instance.Groups.Unfavorite (group.GroupID);
				} else {
					response = Dratavo.ServiceClients.Services.Instance.Groups.Favorite (group.GroupID);
				}
				status = response.Success.ToString ();
				return response.Success;
			});
		}

		public bool LeaveGroup(Guid groupID)
		{
			return Invoker.TryServiceInvoke (this, "LeaveGroup", delegate (out string status) {
				// Leaves the group identified by groupID.
				var response = Services.Instance.Groups.Leave (groupID);
				status = response.Success.ToString ();
				return response.Success;
			});
		}

		public bool CallGroup(Guid groupID, Version apiVersion, out CallNotification voiceSessionResponse, bool shouldSendInvitation = false, bool shouldForce = false, int[] targetUserIds = null)
		{
			ServiceResponse<CallNotification> localResponse = null;
			Group callGroup;
			// The group is resolved before any service call. If GetGroupByID yields null, the
			// method returns false and TryServiceInvoke is never reached.
			Radium.FriendsService.GetGroupByID (groupID, out callGroup);
			// Assigned up front because an out parameter must be set on every path, including the
			// early return at the end.
			voiceSessionResponse = null;
			if (callGroup != null) {
				var result = Invoker.TryServiceInvoke (this, "CallFriend", delegate (out string status) {
					localResponse = Services.Instance.Calls.Conversation (callGroup.ConversationId (), new ConversationCallRequest {
						ClientVersion = apiVersion.ToString(),
						SendInvitation = shouldSendInvitation,
						Force = shouldForce
					});
					status = localResponse.Success.ToString ();
					return localResponse.Success;
				});

				// As in CallFriend, this copies the stored payload whether or not result is true.
				voiceSessionResponse = localResponse != null ? localResponse.Response : null;
				return result;
			}
			return false;
		}

		public bool GetNotificationSettings(out Common.NotificationSettings notificationSettings)
		{
			ServiceResponse<PushPreferencesResponse> response = null;
			var result = Invoker.TryServiceInvoke (this, "GetNotificationSettings", delegate (out string status) {
				response = Services.Instance.Account.GetPushPreferences ();
				status = response.Success.ToString ();
				return response.Success;
			});

			// Settings are wrapped only on success; otherwise notificationSettings is null.
			notificationSettings = result ? new Common.NotificationSettings (response.Response) : null;
			return result;
		}

		public bool UpdateNotificationSettings(PushNotificationPreference friendMessagePushPreference, PushNotificationPreference groupMessagePushPreference, bool friendRequestPushEnabled, bool mentionsEnabled)
		{
			return Invoker.TryServiceInvoke (this, "UpdateNotificationSettings", delegate (out string status) {
				// mentionsEnabled maps to MentionsPushEnabled; the other three arguments map to
				// fields with matching names.
				var response = Services.Instance.Account.ChangePushPreferences (new PushNotificationPreferencesRequest {
					FriendMessagePushPreference = friendMessagePushPreference,
					GroupMessagePushPreference = groupMessagePushPreference,
					FriendRequestPushEnabled = friendRequestPushEnabled,
					MentionsPushEnabled = mentionsEnabled
				});
				status = response.Success.ToString ();
				return response.Success;
			});
		}

		public bool UnregisterEndpoint(Guid machineKey, string deviceID)
		{
			return Invoker.TryServiceInvoke (this, "UnregisterEndpoint", delegate (out string status) {
				// Deletes the session by the same machine key and device ID that
				// GetFriendsServiceSession uses to create one.
				var response = Services.Instance.Session.Delete (machineKey, deviceID);
				status = response.Success.ToString ();
				return response.Success;
			});
		}

		public bool UnlockCall(string callCode)
		{
			return Invoker.TryServiceInvoke (this, "UnlockCall", delegate (out string status) {
				// The call code is the only identifier sent to unlock the call.
				var response = Services.Instance.Calls.Unlock (callCode);
				status = response.Success.ToString ();
				return response.Success;
			});
		}

		public bool UpdateDeviceTokens()
		{
			// The ?? with an assignment builds the delegate on the first call and stores it in the
			// static field. Every later call, from any instance, passes that stored delegate.
			return Invoker.TryServiceInvoke (this, "UpdateDeviceTokens",  updateDeviceTokensInvoke ?? (updateDeviceTokensInvoke = delegate (out string status) {
				// Machine key, device ID and voice token are read from Radium each time the
				// delegate runs; the voice token is sent as PushKitID.
				var response = Dratavo.ServiceClients.Services.Instance.Session.Update (Radium.MachineKey, new UpdateDeviceTokensRequest {
					DeviceID = Radium.DeviceID,
					PushKitID = Radium.VoiceToken
				});
				status = response.Success.ToString ();
				return response.Success;
			}));
		}

		public bool LoadServerMembers(Guid serverID)
		{
			return Invoker.TryServiceInvoke (this, "LoadServerMembers", delegate (out string status) {
				// The member data in the response is not returned here; callers only learn whether
				// the request succeeded.
				var response = Services.Instance.Groups.GetMembers (serverID, true, 0, 1000);
				status = response.Success.ToString ();
				return response.Success;
			});
		}
	}
}
