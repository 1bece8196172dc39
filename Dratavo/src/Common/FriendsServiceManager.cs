/*
 * Keeps the client-side state for a friends-and-groups messaging service. That state is a service
 * session, one contact dictionary keyed by friend user ID or group GUID text, sorted views built
 * from that dictionary, friend suggestions, and the current voice call. Connect reuses a stored
 * session or fetches a new one, joins the notification socket, waits for its join response and
 * then loads contacts. After that, the socket handlers registered in the constructor change the
 * dictionary directly. Most changes end in OnContactsUpdated, which hands a debounced rebuild of
 * the views, a friend-count update, a background cache write and the ContactsUpdated event to a
 * shared timer. The current user, the session, the session age and several settings are kept as
 * string keys through FileManager or SerializationHelper.
 */
using System;using System.Collections.Concurrent;using System.Collections.Generic;using System.Linq;using System.Net;using System.Text.RegularExpressions;using System.Threading;using System.Threading.Tasks;using Dratavo.ServiceClients;using Dratavo.ServiceClients.Contracts;using Dratavo.Voice.Client;using Dratavo.Voice.Contracts;
namespace Common{public class FriendsServiceManager{private FriendsServiceWrapper _friendsService;private System.Guid _machineKey;private string _deviceID;private string _voiceToken;private string _authToken;private readonly ManualResetEvent _FriendNotificationClientWaitHandler=new ManualResetEvent(false);
/// <summary>
/// joinResponse is written by HandleFriendsNotificationService_JoinResponseReceived on the socket's
/// thread and read by ConnectToFriendsNotificationClient after its wait handle is released.
/// </summary>
readonly System.Version _apiVersion;private JoinResponse joinResponse;private CurrentUser _CurrentUser;private NotificationSettings NotificationSettings;private ConcurrentDictionary<System.Guid,Tuple<DateTime,bool>>_OfflineMessageRequests=new ConcurrentDictionary<System.Guid,Tuple<DateTime,bool>>();public System.Version ApiVersion{get{return _apiVersion;}}
/// <summary>
/// Returns the in-memory user when there is one. Otherwise it reads JSON from the
/// "radium-currentuser" key, deserializes it and caches the result. A missing or empty key gives
/// null. A deserialization error is logged and also gives null, and since nothing is cached, the
/// next read tries the key again.
/// </summary>
public CurrentUser CurrentUser{get{if(_CurrentUser!=null)return _CurrentUser;else{try{var json=FileManager.ReadKey("radium-currentuser");if(string.IsNullOrEmpty(json))return null;var user=Newtonsoft.Json.JsonConvert.DeserializeObject<CurrentUser>(json);_CurrentUser=user;return user;}catch(Exception ex){MobileLogger.Error("Deserializing CurrentUser raised an exception.",ex);}
return null;}}
// The field changes at once, but the key is written on a background task. A read of the key
// straight after the assignment can therefore still see the previous user. A null user is written
// as null rather than as JSON.
private set{_CurrentUser=value;Task.Factory.StartNew(()=>{try{FileManager.WriteKey("radium-currentuser",value==null?null:Newtonsoft.Json.JsonConvert.SerializeObject(value));}catch(Exception ex){MobileLogger.Error("Serializing CurrentUser raised an exception.",ex);}});}
}
/// <summary>
/// Public entry point for the private CurrentUser setter, so outside callers also trigger the
/// background persist.
/// </summary>
public void SetCurrentUser(CurrentUser user){this.CurrentUser=user;}
string currentConversationContactID;public string CurrentConversationContactID{get{return currentConversationContactID;}set{currentConversationContactID=value;}
}
/// <summary>
/// Reads a static socket state on FriendsNotificationService, so it reflects the one shared socket
/// rather than anything held by this instance.
/// </summary>
public bool IsConnected{get{return Dratavo.ServiceClients.FriendsNotificationService.SocketState==WebSocket4Net.WebSocketState.Open;}}
/// <summary>
/// On first use, when the key is missing or empty, writes "true" and returns true. Later reads
/// parse the stored text with bool.Parse. That parse accepts "True" or "False" in any case, which
/// is the form bool.ToString writes.
/// </summary>
public bool ShowOfflineFriends{get{var showOffline=FileManager.ReadKey("radium-showofflinefriends");if(string.IsNullOrEmpty(showOffline)){FileManager.WriteKey("radium-showofflinefriends","true");return true;}else return bool.Parse(showOffline);}
// Persisting the new value and then calling OnContactsUpdated makes RefreshContacts apply the
// changed offline filter to the recency and favorites lists.
set{FileManager.WriteKey("radium-showofflinefriends",value.ToString());OnContactsUpdated();}
}
/// <summary>
/// When the key is missing or unparseable, the offset becomes seven days before the current UTC
/// time and is stored. Later reads return that same stored moment instead of a moving window. The
/// value goes through DateTime.ToString with the current culture's default format, so fractional
/// seconds are lost in the round trip.
/// </summary>
public DateTime OfflineMessagingOffset{get{DateTime result;if(!DateTime.TryParse(FileManager.ReadKey("radium-offlinemessagingoffset"),out result)){result=DateTime.UtcNow-new TimeSpan(7,0,0,0);FileManager.WriteKey("radium-offlinemessagingoffset",result.ToString());}
return result;}
private set{FileManager.WriteKey("radium-offlinemessagingoffset",value.ToString());}
}
/// <summary>
/// Set only by HandleFriendsNotificationService_ClientConnected. It stays TimeSpan.Zero, as the
/// constructor assigns it, until the socket first connects.
/// </summary>
private TimeSpan serverOffset;public TimeSpan ServerOffset{get{return serverOffset;}private set{serverOffset=value;}
}
/// <summary>
/// Lazy session accessor. It returns the cached object first; otherwise it reads a base64 string
/// from the key store, decodes it and deserializes it with DataContractSerializer. A missing key
/// returns null without caching, and a decode or deserialize failure is logged and returns null.
/// </summary>
private CreateSessionResponse _FriendServiceSessionCache;private CreateSessionResponse _FriendsServiceSession{get{if(_FriendServiceSessionCache!=null)return _FriendServiceSessionCache;try{var encoded=FileManager.ReadKey("radium-friendsservicesession");if(string.IsNullOrEmpty(encoded)){MobileLogger.Info("No cached friends service client session");return null;}
using(new SimpleTimer("Radium->ReadFriendsServiceClientSession()")){using(var stream=new System.IO.MemoryStream(Convert.FromBase64String(encoded))){var serializer=new System.Runtime.Serialization.DataContractSerializer(typeof(CreateSessionResponse));var session=(CreateSessionResponse)serializer.ReadObject(stream);_FriendServiceSessionCache=session;return session;}}
}catch(Exception ex){MobileLogger.Error("Unable to deserialize friends service client session",ex);return null;}
}
// The cache field is assigned before any persistence, so the in-memory session changes even if
// serialization then fails. Null clears the stored key. Any other value is serialized to XML bytes
// and stored as base64, so the getter can read it back.
set{_FriendServiceSessionCache=value;try{if(value==null){MobileLogger.Info("Invalidating friend service session");FileManager.WriteKey("radium-friendsservicesession",null);}else{using(new SimpleTimer("Radium->WriteFriendsServiceClientSession()")){using(var stream=new System.IO.MemoryStream()){var serializer=new System.Runtime.Serialization.DataContractSerializer(typeof(CreateSessionResponse));serializer.WriteObject(stream,value);FileManager.WriteKey("radium-friendsservicesession",Convert.ToBase64String(stream.ToArray()));}}
}}catch(Exception ex){MobileLogger.Error("Unable to serialize friends client service session",ex);}
}
}
/// <summary>
/// If the stored text is missing or unparseable, TryParse leaves the date at DateTime.MinValue, so
/// a session with no recorded age always counts as timed out below.
/// </summary>
private DateTime FriendsServiceSessionAge{get{DateTime date;DateTime.TryParse(FileManager.ReadKey("radium-friendsservicesessionage"),out date);return date;}
set{FileManager.WriteKey("radium-friendsservicesessionage",value.ToString());}
}
/// <summary>
/// A session counts as expired once its stored age is more than 14 days and 1 second old. For
/// example, an age stamped 15 days ago makes Connect fetch a new session, while one stamped 13 days
/// ago is reused.
/// </summary>
private bool IsFriendsServiceSessionTimedOut{get{return this.FriendsServiceSessionAge<DateTime.UtcNow-new TimeSpan(14,0,0,1);}
}
/// <summary>
/// The list fields are replaced wholesale by RefreshContacts through Interlocked.Exchange and never
/// changed in place. A caller holding a list it got earlier keeps a stable snapshot that does not
/// see later changes.
/// </summary>
private List<Contact> _ContactsByRecency=new List<Contact>();public List<Contact> ContactsByRecency{get{return _ContactsByRecency;}}
private List<Contact> _ContactsByAlpha=new List<Contact>();public List<Contact> ContactsByAlpha{get{return _ContactsByAlpha;}}
private List<Contact> _FavoritesByRecency=new List<Contact>();public List<Contact> FavoritesByRecency{get{return _FavoritesByRecency;}}
private List<Contact> _GroupsByRecency=new List<Contact>();public List<Contact> GroupsByRecency{get{return _GroupsByRecency;}}
private List<Friend> _FriendsByStatus=new List<Friend>();public List<Friend> FriendsByStatus{get{return _FriendsByStatus;}}
/// <summary>
/// Friends builds a new list of confirmed friendships on each read, and Search narrows
/// SearchContacts to friends. Both work from the last RefreshContacts snapshot or the live
/// dictionary, not from the server.
/// </summary>
public IEnumerable<Friend> Friends{get{return FriendsByStatus.Where(f=>f.FriendshipStatus==FriendshipStatus.Confirmed).ToList();}}public List<Friend> Search(string term){return SearchContacts(term,SearchContactsFilters.Friends).OfType<Friend>().ToList();}
/// <summary>
/// Incoming friend requests: the friendships that are waiting on the current user's answer.
/// </summary>
public List<Friend> FriendRequests{get{var invitations=FriendsByStatus.Where(f=>f.FriendshipStatus==FriendshipStatus.AwaitingMe).ToList();return invitations;}
}
/// <summary>
/// Outgoing requests: the friendships waiting on the other user.
/// </summary>
public List<Friend> FriendRequestsSent{get{var sent=FriendsByStatus.Where(f=>f.FriendshipStatus==FriendshipStatus.AwaitingThem).ToList();return sent;}
}
/// <summary>
/// The one authoritative contact store. Friends are keyed by UserID.ToString() and groups and
/// channels by GroupID.ToString(). GetContactByID tells the two kinds apart by whether the key
/// parses as an int.
/// </summary>
private ConcurrentDictionary<string,Contact> _Contacts;
/// <summary>
/// Each read builds a new dictionary from the stored list; there is no cached copy. Without stored
/// user credentials it returns an empty dictionary. A null deserialization result clears the key
/// and returns an empty one.
/// </summary>
private ConcurrentDictionary<string,Contact> CachedContacts{get{using(new SimpleTimer("Radium->CachedContacts.Get")){if(!Radium.LoginService.HasUserCredentials){return new ConcurrentDictionary<string,Contact>();}
var cachedContacts=SerializationHelper.DeserializeFromKey<List<Contact>>("radium-cachedcontacts");if(cachedContacts==null){SerializationHelper.ClearKey("radium-cachedcontacts");return new ConcurrentDictionary<string,Contact>();}
// Groups are keyed by GroupID and friends by UserID, matching _Contacts. An entry that is neither
// type is dropped. If two entries share a key, TryAdd keeps the first.
var contacts=new ConcurrentDictionary<string,Contact>();foreach(var contact in cachedContacts){var group=contact as Group;if(group!=null){contacts.TryAdd(group.GroupID.ToString(),contact);}else{var friend=contact as Friend;if(friend!=null){contacts.TryAdd(friend.UserID.ToString(),friend);}}
}
return contacts;}}
// The setter serializes the current contents of _Contacts rather than its value argument. While
// _Contacts is empty it writes nothing and leaves the stored list as it was.
set{using(new SimpleTimer("CachedContacts.set")){if(_Contacts.Count==0){return;}
// The snapshot of _Contacts.Values is taken when the background task runs, not when the setter is
// called, so it can include changes made in between.
Task.Factory.StartNew(()=>{try{SerializationHelper.SerializeToKey("radium-cachedcontacts",_Contacts.Values.ToList());}catch(Exception e){MobileLogger.Error("Radium->CachedContacts.Set raised an exception.",e);}});}}
}
/// <summary>
/// GetContacts sets this to true in its finally block, so it means a load was attempted, whether or
/// not it succeeded.
/// </summary>
private bool _ContactsHaveLoaded;public bool ContactsHaveLoaded{get{return _ContactsHaveLoaded;}private set{_ContactsHaveLoaded=value;}
}
/// <summary>
/// The timer is static, so every instance shares it. Inside the callback the sorted lists are
/// rebuilt before the friend count is updated and the contacts are cached, and ContactsUpdated runs
/// last so that subscribers see the new lists. The event is raised with a null sender.
/// </summary>
public ManualResetEvent ContactsLoadedWaitHandler=new ManualResetEvent(false);private static DebounceTimer onContactsUpdateDebounceTimer=new DebounceTimer();public event EventHandler<EventArgs>ContactsUpdated;public void OnContactsUpdated(){onContactsUpdateDebounceTimer.Start(()=>{RefreshContacts();if(CurrentUser!=null)CurrentUser.UpdateFriendCount();CacheContacts();var handler=ContactsUpdated;if(handler!=null)handler(null,new EventArgs());},100);}
/// <summary>
/// Lets only one HangUpCurrentVoiceCall at a time stop the call and clear the call fields.
/// </summary>
private readonly object HangupCurrentVoiceCallLock=new Object();
/// <summary>
/// Keyed by FriendID. It is changed by GetMyFriendSuggestions, RequestFriendship,
/// DeclineFriendshipSuggestion and the suggestion notification handler, and each of those rebuilds
/// FriendSuggestionsByAlpha after a change.
/// </summary>
private ConcurrentDictionary<int,FriendSuggestion> _FriendSuggestions=new ConcurrentDictionary<int,FriendSuggestion>();
private List<FriendSuggestion> _FriendSuggestionsByAlpha=new List<FriendSuggestion>();public List<FriendSuggestion> FriendSuggestionsByAlpha{get{return _FriendSuggestionsByAlpha;}}
public event EventHandler<EventArgs>FriendSuggestionsUpdated;private void OnFriendSuggestionsUpdated(){var handler=FriendSuggestionsUpdated;if(handler!=null)handler(null,new EventArgs());}
public event EventHandler<EventArgs>GetContactsCompleted;public void OnGetContactsCompleted(){var handler=GetContactsCompleted;if(handler!=null)handler(null,new EventArgs());}
/// <summary>
/// Counts unread entries in the alphabetical list. Friends always count, and groups count only when
/// their notification preference is not Disabled. For example, one unread friend, one unread
/// enabled group and one unread disabled group give 2.
/// </summary>
public int UnreadConversationCount{get{return ContactsByAlpha.Count(c=>!c.IsRead&&((c is Group&&(c as Group).NotificationPreference!=NotificationPreference.Disabled)||c is Friend));}
}
/// <summary>
/// For each contact in the recency list, counts the messages whose Timestamp is later than the
/// contact's DateRead. Any entry that is not a Friend is read as a Group. Because the recency list
/// applies the offline filter, read friends hidden by that filter add nothing.
/// </summary>
public int UnreadMessagesCount{get{var messageCount=0;foreach(var contact in this.ContactsByRecency){if(contact is Friend)messageCount+=(contact as Friend).MessagesByTimestamp.Count(m=>m.Timestamp>contact.DateRead);else messageCount+=(contact as Group).MessagesByTimestamp.Count(m=>m.Timestamp>contact.DateRead);}
return messageCount;}}
/// <summary>
/// Same set as FriendRequests, counted without building a list.
/// </summary>
public int UnhandledNotificationCount{get{return this.FriendsByStatus.Count(f=>f.FriendshipStatus==FriendshipStatus.AwaitingMe);}
}
private TimeSpan friendsNotificationConnectTimeout=TimeSpan.FromSeconds(10);public TimeSpan FriendsNotificationConnectTimeout{get{return friendsNotificationConnectTimeout;}set{friendsNotificationConnectTimeout=value;}
}
/// <summary>
/// The join wait handle starts signaled. ConnectToFriendsNotificationClient resets it before each
/// connect, and the join-response handler sets it. LastContactRequest is persisted as a long and is
/// reset to 0 after a failed GetContacts and on Disconnect.
/// </summary>
private ManualResetEvent friendsNotificationServiceClientConnectWaitHandler=new ManualResetEvent(true);public long LastContactRequest{get{return SerializationHelper.DeserializeFromKey<long>("radium-contactrtimes");}
set{SerializationHelper.SerializeToKey("radium-contactrtimes",value);}
}
public event EventHandler<Dratavo.ServiceClients.FriendsNotificationService.ClientDisconnectedEventArgs>ClientDisconnected;
/// <summary>
/// Re-raises a socket disconnect to this manager's subscribers with a null sender.
/// </summary>
void OnClientDisconnected(WebSocketClient.DisconnectReason error){var handler=ClientDisconnected;if(handler!=null)handler(null,new Dratavo.ServiceClients.FriendsNotificationService.ClientDisconnectedEventArgs(error));}
/// <summary>
/// A group preference notification updates both the notification preference and the favorite flag
/// of a known group. A notification for an unknown group is only logged.
/// </summary>
void FriendsNotificationService_GroupPreferenceNotificationReceived(object sender,Dratavo.ServiceClients.FriendsNotificationService.GroupPreferenceNotificationReceivedEventArgs e){Group group;if(this.GetGroupByID(e.Contract.GroupID,out group)){group.UpdateNotificationPreference(e.Contract.Preference);group.UpdateIsFavorite(e.Contract.IsFavorite);}else{MobileLogger.Error("Unable to update preferences. Group not found",e);}
}
public FriendsServiceManager(System.Version apiVersion,bool readCachedContacts){_friendsService=new FriendsServiceWrapper();this.ServerOffset=TimeSpan.Zero;var minVersion=new Version("7.0.0.0");this._apiVersion=apiVersion>minVersion?apiVersion:minVersion;_Contacts=new ConcurrentDictionary<string,Contact>();FriendsNotificationService.FriendshipChangeNotificationReceived+=HandleFriendsNotificationService_FriendshipChangeNotificationReceived;FriendsNotificationService.FriendshipRemovedNotificationReceived+=HandleFriendsNotificationService_FriendshipRemovedNotificationReceived;FriendsNotificationService.ConversationMessageNotificationReceived+=HandleFriendsNotificationService_ConversationMessageNotificationReceived;FriendsNotificationService.GroupChangeNotificationReceived+=HandleFriendsNotificationService_GroupChangeNotificationReceived;FriendsNotificationService.FriendSuggestionNotificationReceived+=HandleFriendsNotificationService_FriendSuggestionNotificationReceived;FriendsNotificationService.ConversationMessageResponseReceived+=HandleFriendsNotificationService_ConversationMessageResponseReceived;FriendsNotificationService.UserChangeNotificationReceived+=HandleFriendsNotificationService_UserChangeNotificationReceived;FriendsNotificationService.ConversationReadNotificationReceived+=HandleFriendsNotificationService_ConversationReadNotificationReceived;FriendsNotificationService.ClientDisconnected+=HandleClientDisconnected;FriendsNotificationService.ClientConnected+=HandleFriendsNotificationService_ClientConnected;FriendsNotificationService.JoinResponseReceived+=HandleFriendsNotificationService_JoinResponseReceived;FriendsNotificationService.CallNotificationReceived+=HandleFriendsNotificationService_CallNotificationReceived;FriendsNotificationService.CallRespondedNotificationReceived+=HandleFriendsNotificationService_CallRespondedNotificationReceived;FriendsNotificationService.GroupPreferenceNotificationReceived+=FriendsNotificationService_GroupPreferenceNotificationReceived;}
/// <summary>
/// Assigning null through the session property drops both the cached session and its stored copy,
/// so the next Connect must fetch a new session.
/// </summary>
public void Invalidate(){this._FriendsServiceSession=null;}
/// <summary>
/// Only the token is kept from these arguments. SetupVoiceCall later passes it as the voice
/// connection AuthToken.
/// </summary>
public void Initialize(string serviceUrl,int userID,string token,int timeoutSeconds=10){_authToken=token;}
/// <summary>
/// Saves the identity values that GetFriendsServiceSession, UnregisterEndpoint and
/// ConnectToFriendsNotificationClient read later. A new session is requested only when none is
/// stored or the stored one is older than the 14-day limit.
/// </summary>
public bool Connect(System.Guid machineKey,string deviceID,string voiceToken=null){_machineKey=machineKey;_deviceID=deviceID;_voiceToken=voiceToken;if(_FriendsServiceSession==null||IsFriendsServiceSessionTimedOut){if(!GetFriendsServiceSession())return false;}
// When no current user is held or stored, the session's user is forced to Online before
// CurrentUser is built from it. Otherwise the status from the session is kept.
if(this.CurrentUser==null)_FriendsServiceSession.User.ConnectionStatus=UserConnectionStatus.Online;
// If the socket is not already open, a failed join clears the session, so the next Connect
// requests a new one instead of reusing one the server refused.
this.CurrentUser=new CurrentUser(_FriendsServiceSession.User);MobileLogger.Info(string.Format("FriendsServiceManager->Connect(): Current user is {0}. User id {1}. Connection Status: {2}.",this.CurrentUser.Username,this.CurrentUser.UserID,this.CurrentUser.ConnectionStatus));if(!IsConnected){if(!ConnectToFriendsNotificationClient()){_FriendsServiceSession=null;return false;}
}
// Device tokens and friend suggestions are fetched on background tasks, while GetContacts blocks.
// A failed contact load makes Connect return false even though the socket is joined.
Task.Factory.StartNew(()=>{UpdateDeviceTokens();});Task.Factory.StartNew(()=>{GetMyFriendSuggestions();});if(!GetContacts())return false;foreach(var contact in _Contacts){var group=contact.Value as Group;}
// When Radium.DeviceID is set, a second device-token update runs on its own task and logs its
// result. Its return value is not awaited.
if(!string.IsNullOrEmpty(Radium.DeviceID)){MobileLogger.Info("FriendsServiceManager->Connect(): Updating device tokens.");Task.Factory.StartNew(()=>{var updated=_friendsService.UpdateDeviceTokens();MobileLogger.Info("FriendsService->UpdateDeviceTokens success: "+updated);return updated;});}
// The open conversation is marked read only after contacts have loaded, so GetContactByID can find
// it. The return value is the socket state at that moment.
MarkCurrentConversationAsRead();return this.IsConnected;}
public void UpdateDeviceTokens(){_friendsService.UpdateDeviceTokens();}
/// <summary>
/// Unregistering the endpoint and closing the socket happen on a background task whose result
/// nobody observes; failures are only logged.
/// </summary>
public void Disconnect(){Task.Factory.StartNew(()=>{var unregisterEndpointSucceeded=UnregisterEndpoint();if(!unregisterEndpointSucceeded){MobileLogger.Error("FriendsServiceManager->Disconnect() failed to unregister endpoint.");}
var disconnectFromFriendsNotificationClientSucceeded=DisconnectFromFriendsNotificationClient();if(!disconnectFromFriendsNotificationClientSucceeded){MobileLogger.Error("FriendsServiceManager->Disconnect() failed to disconnect from Friends Notification Client.");}
// Local state is cleared synchronously, without waiting for that task. The current user and
// session are dropped, the contacts are emptied and the lists rebuilt empty, and the loaded flag
// and wait handle are reset so a later Connect starts from scratch.
return unregisterEndpointSucceeded&&disconnectFromFriendsNotificationClientSucceeded;});this.CurrentUser=null;_FriendsServiceSession=null;_Contacts.Clear();CacheContacts();RefreshContacts();this.ContactsHaveLoaded=false;this.ContactsLoadedWaitHandler.Reset();LastContactRequest=0;}
public bool HasCachedSession{get{return _FriendsServiceSession!=null;}
}
/// <summary>
/// There are three outcomes. If the service call fails, it returns false and leaves the stored
/// session alone. If it succeeds with a response, the session is stored and its age stamped with
/// the current UTC time. If it succeeds with no response, the login is invalidated and the session
/// cleared.
/// </summary>
private bool GetFriendsServiceSession(){CreateSessionResponse createSessionResponse=null;if(!_friendsService.GetFriendsServiceSession(_machineKey,_deviceID??"",_voiceToken,out createSessionResponse)){return false;}
else if(createSessionResponse!=null){this._FriendsServiceSession=createSessionResponse;this.FriendsServiceSessionAge=DateTime.UtcNow;return true;}
else{Radium.LoginService.Invalidate();this._FriendsServiceSession=null;return false;}
}
public bool UnregisterEndpoint(){return _friendsService.UnregisterEndpoint(_machineKey,_deviceID);}
/// <summary>
/// Numeric IDs are looked up using the caller's original string, so "007" parses as an int but does
/// not match the key "7". Any other text is parsed as a GUID. When that parse fails, Guid.Empty is
/// looked up instead.
/// </summary>
public Contact GetContactByID(string contactID){int friendID;if(int.TryParse(contactID,out friendID)){return _Contacts.TryGetValue(contactID,out var contact)?contact:null;}else{Group group;System.Guid groupID;System.Guid.TryParse(contactID,out groupID);return GetGroupByID(groupID,out group)?(Contact)group:null;}
}
/// <summary>
/// Triggers the CachedContacts setter, which writes _Contacts in the background.
/// </summary>
public void CacheContacts(){this.CachedContacts=_Contacts;}
/// <summary>
/// Loads the stored contacts only into an empty dictionary, so an existing in-memory list is never
/// overwritten. The app-level Radium.OnGetContactsCompleted is raised rather than this instance's
/// GetContactsCompleted event.
/// </summary>
public void LoadCachedContacts(){if(_Contacts.Count==0){foreach(var keyValuePair in CachedContacts){_Contacts.TryAdd(keyValuePair.Key,keyValuePair.Value);}
RefreshContacts();Radium.OnGetContactsCompleted();}
}
/// <summary>
/// Rebuilds all five views from one pass over the dictionary. The public filter keeps groups that
/// are Normal or servers, plus confirmed friends. The offline filter keeps every non-friend, and
/// keeps a friend who is not Offline or Invisible or still has unread messages; it keeps everything
/// while ShowOfflineFriends is true, which is read from the key store for each contact checked. The
/// alphabetical list skips the offline filter, and the group list takes every group. Friends are
/// ordered AwaitingMe, then AwaitingThem, DeclinedByMe and DeclinedByThem, then everything else,
/// with newest DateConfirmed first within each band.
/// </summary>
public void RefreshContacts(){using(new SimpleTimer("RefreshContacts")){var publicFilter=(Func<Contact,bool>)delegate (Contact c){return(c is Group&&(((Group)c).Type==GroupType.Normal||((Group)c).IsServer))||(c is Friend&&((Friend)c).FriendshipStatus==FriendshipStatus.Confirmed);};var offlineFilter=(Func<Contact,bool>)delegate (Contact c){return ShowOfflineFriends||!(c is Friend)||(((Friend)c).ConnectionStatus!=UserConnectionStatus.Offline&&((Friend)c).ConnectionStatus!=UserConnectionStatus.Invisible)||!((Friend)c).IsRead;};Interlocked.Exchange(ref _ContactsByRecency,_Contacts.Values.Where(publicFilter).Where(offlineFilter).OrderByDescending(c=>c.Recency).ToList());Interlocked.Exchange(ref _ContactsByAlpha,_Contacts.Values.Where(publicFilter).OrderBy(c=>c.AlphaSortValue).ToList());Interlocked.Exchange(ref _FavoritesByRecency,_Contacts.Values.Where(publicFilter).Where(c=>c.IsFavorite).Where(offlineFilter).OrderByDescending(c=>c.Recency).ToList());Interlocked.Exchange(ref _GroupsByRecency,_Contacts.Values.Where(c=>c is Group).OrderByDescending(c=>c.Recency).ToList());Interlocked.Exchange(ref _FriendsByStatus,_Contacts.Values.Where(c=>c is Friend).OrderByDescending(f=>(f as Friend).FriendshipStatus==FriendshipStatus.AwaitingMe).ThenByDescending(f=>(f as Friend).FriendshipStatus==FriendshipStatus.AwaitingThem).ThenByDescending(f=>(f as Friend).FriendshipStatus==FriendshipStatus.DeclinedByMe).ThenByDescending(f=>(f as Friend).FriendshipStatus==FriendshipStatus.DeclinedByThem).ThenByDescending(f=>(f as Friend).DateConfirmed).Cast<Friend>().ToList());}}
/// <summary>
/// Replaces the sorted suggestion list in one step, then raises FriendSuggestionsUpdated.
/// </summary>
private void RefreshFriendSuggestionByAlpha(){Interlocked.Exchange(ref this._FriendSuggestionsByAlpha,this._FriendSuggestions.Values.OrderBy(s=>s.Username).ToList());OnFriendSuggestionsUpdated();}
/// <summary>
/// This public filter differs from the one in RefreshContacts: it keeps every group, whatever its
/// type. The term is lowercased once, and friends match it as a substring of their username or
/// nickname, groups as a substring of their title. For example, "ann" matches a friend whose
/// nickname is "Joanna".
/// </summary>
public List<Contact> SearchContacts(string term,SearchContactsFilters filter=SearchContactsFilters.All,SearchContactsSorts sort=SearchContactsSorts.Recency){var publicFilter=(Func<Contact,bool>)delegate (Contact c){return(c is Group||(c is Friend&&((Friend)c).FriendshipStatus==FriendshipStatus.Confirmed));};term=term.ToLower();var textFilter=(Func<Contact,bool>)delegate (Contact c){return((c is Friend&&((c as Friend).Username!=null&&(c as Friend).Username.ToLower().Contains(term)||(c as Friend).Nickname!=null&&(c as Friend).Nickname.ToLower().Contains(term)))||(c is Group&&(((c as Group).Title.ToLower().Contains(term)))));};Func<Contact,bool>filterSet;switch(filter){case SearchContactsFilters.Favorites:filterSet=t=>t.IsFavorite;break;case SearchContactsFilters.Groups:filterSet=t=>t is Group;break;case SearchContactsFilters.Friends:filterSet=t=>t is Friend;break;default:filterSet=t=>true;break;}
// Sorting is by AlphaSortValue ascending for Alpha, and by Recency descending for every other
// value.
switch(sort){case SearchContactsSorts.Alpha:return _Contacts.Values.Where(publicFilter).Where(filterSet).Where(textFilter).OrderBy(c=>c.AlphaSortValue).ToList();default:return _Contacts.Values.Where(publicFilter).Where(filterSet).Where(textFilter).OrderByDescending(c=>c.Recency).ToList();}
}
/// <summary>
/// A null result or a null response skips the friend and group merge. The lists are still rebuilt
/// and success is still reported.
/// </summary>
public bool GetContacts(){using(new SimpleTimer("Radium->GetContacts()")){bool success=false;try{MobileLogger.Info("FriendsServiceManager->GetContacts(): Last contact request was "+LastContactRequest);var result=Dratavo.ServiceClients.Services.Instance.Contacts.GetAll();if(result!=null&&result.Response!=null){MobileLogger.Info("FriendsServiceManager->GetContacts(): Updating last contact request time to "+LastContactRequest);UpdateFriends(result.Response.Friends);UpdateGroups(result.Response.Groups);}
// Only an exception resets LastContactRequest and returns false. The finally block marks contacts
// as loaded and releases ContactsLoadedWaitHandler in every case, so waiters never block on a
// failed load.
RefreshContacts();OnGetContactsCompleted();success=true;}catch(Exception ex){MobileLogger.Error("Radium->GetContacts() raised an exception. ",ex);LastContactRequest=0;}finally{this.ContactsHaveLoaded=true;ContactsLoadedWaitHandler.Set();}
return success;}
}
/// <summary>
/// Brings local friends in line with the server list. Known friends are updated and marked as
/// needing their first message page again, unknown ones are added, and friends the server no longer
/// returns are removed. For example, local 1 and 2 against server 2 and 3 updates 2, adds 3 and
/// removes 1. Only additions and removals set dirty.
/// </summary>
private void UpdateFriends(FriendshipContract[] friendships){var validate=new HashSet<string>();var dirty=false;foreach(var friendship in friendships){var friendID=friendship.OtherUserID.ToString();validate.Add(friendID);Contact contact;if(_Contacts.TryGetValue(friendID,out contact)){((Friend)contact).Update(friendship);contact.InitialMessagesLoaded=false;}else{dirty|=_Contacts.TryAdd(friendID,new Friend(friendship));}
}
// Only Friend entries are checked for removal, so groups and channels are left alone here.
foreach(var staleID in _Contacts.Where(c=>c.Value is Friend&&!validate.Contains(c.Key)).Select(c=>c.Key).ToList()){dirty|=_Contacts.TryRemove(staleID,out var staleContact);}
if(dirty)OnContactsUpdated();}
/// <summary>
/// Suggestions that come back again replace the entry with the same FriendID, while ones missing
/// from the response are kept. The method returns true whenever the service call succeeded, and the
/// sorted list is rebuilt only if at least one entry was added.
/// </summary>
public bool GetMyFriendSuggestions(){var success=false;ServiceResponse<FriendSuggestionContract[]>suggestions;if(_friendsService.GetMyFriendSuggestions(out suggestions)){foreach(var suggestion in suggestions.Response){if(_FriendSuggestions.ContainsKey(suggestion.FriendID)){FriendSuggestion deletedSuggestion;this._FriendSuggestions.TryRemove(suggestion.FriendID,out deletedSuggestion);}
success|=this._FriendSuggestions.TryAdd(suggestion.FriendID,new FriendSuggestion(suggestion));}
if(success)RefreshFriendSuggestionByAlpha();return true;}
else return false;}
/// <summary>
/// Returns null when the ID is unknown or when the entry is not a Friend.
/// </summary>
public Friend GetFriendByID(int friendID){return(this._Contacts.TryGetValue(friendID.ToString(),out var friend)?friend as Friend:null);}
/// <summary>
/// Whether the request counts as coming from a suggestion depends on the ID being in the suggestion
/// map. On success that suggestion is removed and the sorted list rebuilt.
/// </summary>
public bool RequestFriendship(int friendID,string knownIdentity,out ServiceResponse response,string invitationMessage=""){var fromSuggestion=_FriendSuggestions.ContainsKey(friendID);if(_friendsService.RequestFriendship(friendID,knownIdentity,out response,invitationMessage,fromSuggestion)){if(fromSuggestion){FriendSuggestion suggestion;if(_FriendSuggestions.TryRemove(friendID,out suggestion))RefreshFriendSuggestionByAlpha();}
return true;}
else return false;}
public bool ConfirmFriendship(int friendID){return _friendsService.ConfirmFriendship(friendID);}
public bool DeclineFriendship(int friendID){return _friendsService.DeclineFriendship(friendID,false);}
/// <summary>
/// On success the in-memory user is updated and its User is copied into the cached session object.
/// The stored copies of both are rewritten only when their properties are next assigned.
/// </summary>
public bool ChangeProfile(ChangeProfileRequest request){if(_friendsService.ChangeProfile(request)){this.CurrentUser.Update(request);this._FriendsServiceSession.User=this.CurrentUser.User;return true;}
else return false;}
/// <summary>
/// The status change is tied to the machine key that Connect stored.
/// </summary>
public bool ChangeStatus(UserConnectionStatus status,string statusMessage=""){return _friendsService.ChangeStatus(status,_machineKey,statusMessage);}
public bool RenameFriend(int friendID,string nickname){return _friendsService.RenameFriend(friendID,nickname);}
public bool GetProfile(int friendID,out Profile profile){return _friendsService.GetProfile(friendID,out profile);}
/// <summary>
/// The suggestion is removed locally only after the service accepts the decline.
/// </summary>
public bool DeclineFriendshipSuggestion(int friendID){if(_friendsService.DeclineFriendshipSuggestion(friendID)){FriendSuggestion suggestion;if(_FriendSuggestions.TryRemove(friendID,out suggestion))RefreshFriendSuggestionByAlpha();return true;}
else return false;}
/// <summary>
/// Returns an empty list when there is no service or current user, or when the search call fails.
/// </summary>
public List<FindFriendResult>FindFriends(string term){if(_friendsService!=null&&this.CurrentUser!=null&&_friendsService.FindFriends(term,this.CurrentUser.UserID,out List<FindFriendResult>results))return results;else return new List<FindFriendResult>();}
/// <summary>
/// The target flag is the opposite of the passed contact's flag, taken before the call. The
/// dictionary's own instance, looked up by ID, is the one updated. When its hash code differs from
/// the passed object's, only a console line is written. The method returns false if the service
/// call fails or the contact is no longer in the dictionary.
/// </summary>
public bool ToggleFavoriteContact(Contact contact){var isFavorite=!contact.IsFavorite;if(contact is Friend?_friendsService.ToggleFavoriteFriend(contact as Friend):_friendsService.ToggleFavoriteGroup(contact as Group)){if(_Contacts.TryGetValue(contact.ID,out var c)){if(c.GetHashCode()!=contact.GetHashCode()){Console.WriteLine("HOUSTON, WE HAVE AN INTERESTING OCCURANCEEEEEEE!");}
c.UpdateIsFavorite(isFavorite);OnContactsUpdated();return true;}
}
return false;}
/// <summary>
/// Returns true only when the service removal succeeds and the friend was still in the dictionary.
/// </summary>
public bool RemoveFriend(Friend friend){if(_friendsService.RemoveFriend(friend)){if(_Contacts.TryRemove(friend.UserID.ToString(),out var contact)){OnContactsUpdated();return true;}
}
return false;}
/// <summary>
/// Returns true whenever the key exists, even if that entry is not a Group, in which case group
/// comes back null.
/// </summary>
public bool GetGroupByID(System.Guid groupID,out Group group){group=null;if(_Contacts.TryGetValue(groupID.ToString(),out var contact)){group=contact as Group;return true;}
else return false;}
/// <summary>
/// Returns true on service success even when the group was not held locally.
/// </summary>
public bool LeaveGroup(System.Guid groupID){if(_friendsService.LeaveGroup(groupID)){if(_Contacts.TryRemove(groupID.ToString(),out var contact)){this.OnContactsUpdated();}
return true;}
else return false;}
public bool GetGroupDetails(System.Guid groupID,bool showDeletedChannels,out GroupNotification groupNotification){return _friendsService.GetGroupDetails(groupID,showDeletedChannels,out groupNotification);}
/// <summary>
/// Passes the role names "Member" and "Owner". A null notification is treated as failure even if
/// the service call succeeded. AddOrUpdate covers the case where a CreateGroup socket notification
/// has already added the group, so the existing entry is updated instead of replaced.
/// </summary>
public bool CreateGroup(string title,out GroupNotification groupNotification,int[]recipientUserIDs=null){if(_friendsService.CreateGroup(title,out groupNotification,recipientUserIDs,"Member","Owner")){if(groupNotification==null)return false;var newGroupNotification=groupNotification;Func<string,Contact,Contact>updateValue=(key,existing)=>{((Group)existing).Update(newGroupNotification);return existing;};_Contacts.AddOrUpdate(groupNotification.GroupID.ToString(),new Group(groupNotification),updateValue);OnContactsUpdated();groupNotification=newGroupNotification;return true;}
else return false;}
public bool ChangeGroupInfo(System.Guid groupID,bool?forcePushToTalk=null,string messageOfTheDay=null,string title=null){return _friendsService.ChangeGroupInfo(groupID,forcePushToTalk,messageOfTheDay,title);}
/// <summary>
/// Merges each group and then its channels. Each channel is also a contact under its own GroupID,
/// and the root records its channel IDs and default channel. The root's Recency moves forward to
/// the latest channel DateMessaged: with the root at 10:00 and channels messaged at 09:00 and
/// 11:00, it becomes 11:00. Server groups then recompute their unread count. Only additions set
/// dirty.
/// </summary>
public void UpdateGroups(GroupNotification[]groups){var dirty=false;foreach(var group in groups){var groupID=group.GroupID.ToString();Contact contact;if(_Contacts.TryGetValue(group.GroupID.ToString(),out contact)){((Group)contact).Update(group);contact.InitialMessagesLoaded=false;}else{contact=new Group(group);dirty|=_Contacts.TryAdd(groupID,contact);}
if(group.Channels!=null){foreach(var channel in group.Channels){var channelID=channel.GroupID.ToString();Contact channelContact;if(_Contacts.TryGetValue(channelID,out channelContact)){((Group)channelContact).Update(channel);channelContact.InitialMessagesLoaded=false;}else{channelContact=new Group(channel);dirty|=_Contacts.TryAdd(channelID,channelContact);}
if(channel.IsDefaultChannel){((Group)contact).DefaultChannelID=channel.GroupID;}
if(channel.Membership!=null&&channel.Membership.DateMessaged>contact.Recency){contact.Recency=channel.Membership.DateMessaged;}
((Group)contact).AddChannelID(channel.GroupID);}
}
if(((Group)contact).IsServer)contact.UnreadCount=((Group)contact).CalculateUnreadCount();}
if(dirty)OnContactsUpdated();}
public bool AddUsersToGroup(System.Guid groupID,int[]userIDs){return _friendsService.AddUsersToGroup(groupID,userIDs);}
public class InstantMessageRecievedEventArgs:EventArgs{public FriendMessage Message;public int FriendID;public InstantMessageRecievedEventArgs(FriendMessage message,int friendID){this.Message=message;this.FriendID=friendID;}
}
/// <summary>
/// Messages sent by the current user are never announced. Once notification settings are loaded, a
/// message is raised only if all-friend messages are on, or favorite-friend messages are on and
/// this friend is a favorite. Until then every incoming message is raised.
/// </summary>
public event EventHandler<InstantMessageRecievedEventArgs>InstantMessageReceived;public void OnInstantMessageReceived(FriendMessage message,Friend friend){if(message.SenderID==this.CurrentUser.UserID)return;if(NotificationSettings!=null&&!NotificationSettings.MessagesFromAllFriends&&!(NotificationSettings.MessagesFromFavoriteFriends&&friend.IsFavorite))return;var handler=InstantMessageReceived;if(handler!=null)handler(null,new InstantMessageRecievedEventArgs(message,friend.UserID));}
public class GroupMessageReceivedEventArgs:EventArgs{public GroupMessage Message;public System.Guid GroupID;public GroupMessageReceivedEventArgs(GroupMessage message,System.Guid groupID){this.Message=message;this.GroupID=groupID;}
}
/// <summary>
/// Once settings are loaded, a group message is suppressed unless all-group messages are on, or
/// favorite-group messages are on and the group is a favorite. It is also suppressed unless the
/// group's own preference is exactly Enabled. Before settings load, every group message is raised.
/// </summary>
public event EventHandler<GroupMessageReceivedEventArgs>GroupMessageReceived;public void OnGroupMessageReceived(GroupMessage message,Contact group){var g=group as Group;if(NotificationSettings!=null&&g!=null&&(!NotificationSettings.MessagesFromAllGroups&&!(NotificationSettings.MessagesFromFavoriteGroups&&group.IsFavorite)||g.NotificationPreference!=NotificationPreference.Enabled))return;var handler=GroupMessageReceived;if(handler!=null)handler(null,new GroupMessageReceivedEventArgs(message,(group as Group).GroupID));}
/// <summary>
/// First page: timestamp 0 and 20 messages. The overload below it pages back from a given date in
/// batches of 30, using epoch milliseconds.
/// </summary>
public bool LoadMoreMessages(Contact contact){return LoadMoreMessages(contact,0,20);}
public bool LoadMoreMessages(Contact contact,DateTime maxDate){return LoadMoreMessages(contact,maxDate.SafeToEpochMilliseconds(),30);}
/// <summary>
/// Fetches the history for the contact's conversation ID. Each message is wrapped by contact type
/// and processed, and the batch is added in one call. A timestamp of 0 marks the initial page as
/// loaded. A null Response adds nothing, and the result is the service's Success flag.
/// </summary>
public bool LoadMoreMessages(Contact contact,long timestamp,int pageSize){return Invoker.TryServiceInvoke(this,"LoadMoreMessages",delegate (out string status){string convoID=contact.ConversationId();ServiceResponse<ConversationMessageNotification[]>messages=Dratavo.ServiceClients.Services.Instance.Conversations.History(convoID,timestamp,pageSize);if(messages.Response!=null){if(messages.Response.Length==0){Console.WriteLine("Contact: "+contact.DisplayName+" no messages loaded!");}
if(timestamp==0)contact.InitialMessagesLoaded=true;List<TimelineEvent>convo=new List<TimelineEvent>();foreach(ConversationMessageNotification msg in messages.Response){if(contact is Group){GroupMessage message=new GroupMessage(msg);message.ProcessMessage();convo.Add(message);}else{FriendMessage message=new FriendMessage(msg);message.ProcessMessage();convo.Add(message);}
}
contact.AddMessages(convo);}
status=messages.Success.ToString();return messages.Success;});}
/// <summary>
/// Dispatches on the runtime type, and any contact that is not a Friend is treated as a Group.
/// </summary>
public bool MarkConversationAsRead(Contact contact,DateTime timestamp){return(contact is Friend)?MarkFriendConversationAsRead((contact as Friend).UserID,timestamp):MarkGroupConversationAsRead((contact as Group).GroupID,timestamp);}
/// <summary>
/// Without an open socket it returns false and changes nothing locally. Otherwise DateRead and the
/// unread count are updated before the read receipt is sent on the socket. An unknown friend still
/// returns true.
/// </summary>
public bool MarkFriendConversationAsRead(int friendID,DateTime timestamp){return Invoker.TryServiceInvoke(this,"MarkFriendConversationAsRead",delegate (out string status){status="Success.";if(!this.IsConnected){MobileLogger.Info(string.Format("MarkGroupConversationAsRead->Unable to mark convesration as read. Not connected, {0} {1}",friendID,timestamp));return false;}
var friend=this.GetFriendByID(friendID);if(friend!=null){friend.DateRead=timestamp;friend.UnreadCount=0;this.OnContactsUpdated();Dratavo.ServiceClients.FriendsNotificationService.SendConversationRead(new Dratavo.ServiceClients.Contracts.ConversationMarkReadRequest(){ConversationID=friend.ConversationId(),Timestamp=timestamp});}
return true;});}
/// <summary>
/// Same flow as for friends. Clearing a channel also recomputes its root group's unread total, so
/// the server entry reflects the change.
/// </summary>
public bool MarkGroupConversationAsRead(System.Guid groupID,DateTime timestamp){return Invoker.TryServiceInvoke(this,"MarkGroupConversationAsRead",delegate (out string status){status="Success.";if(!this.IsConnected){MobileLogger.Info(string.Format("MarkGroupConversationAsRead->Unable to mark convesration as read. Not connected, {0} {1}",groupID,timestamp));return false;}
Group group;if(this.GetGroupByID(groupID,out group)){group.DateRead=timestamp;group.UnreadCount=0;if(group.IsChannel){var root=group.RootGroup;if(root!=null){root.UnreadCount=root.CalculateUnreadCount();}
}
this.OnContactsUpdated();Dratavo.ServiceClients.FriendsNotificationService.SendConversationRead(new Dratavo.ServiceClients.Contracts.ConversationMarkReadRequest(){ConversationID=group.ConversationId(),Timestamp=timestamp});}
return true;});}
/// <summary>
/// Same type dispatch as MarkConversationAsRead.
/// </summary>
public bool SendMessage(Contact contact,string message){return(contact is Friend)?SendInstantMessage((contact as Friend).UserID,message):SendGroupMessage((contact as Group).GroupID,message);}
/// <summary>
/// The message is shown at once with Error status, and its ClientID goes out with the request.
/// HandleFriendsNotificationService_ConversationMessageResponseReceived later sets the real status
/// by that ClientID, so a send the server never answers stays marked as Error. Group conversation
/// IDs are the group GUID text.
/// </summary>
public bool SendGroupMessage(System.Guid groupID,string message){return Invoker.TryServiceInvoke(this,"SendGroupMessage",delegate (out string status){Group group;if(this.GetGroupByID(groupID,out group)){var grm=new GroupMessage(this._FriendsServiceSession.User.UserID,groupID,message);grm.UpdateStatus(Dratavo.ServiceClients.Contracts.DeliveryStatus.Error);grm.ProcessMessage();group.AddMessages(new List<TimelineEvent>(){grm});Dratavo.ServiceClients.FriendsNotificationService.SendConversationMessage(new Dratavo.ServiceClients.Contracts.ConversationMessageRequest(){ConversationID=groupID.ToString(),ClientID=grm.ClientID,Message=grm.Message});status="Success.";return true;}else{status="Failed to find group.";return false;}
});}
/// <summary>
/// IDs that do not parse as a GUID are friend IDs. A friend conversation ID joins the smaller and
/// larger user IDs with a colon: current user 42 and friend 17 give "17:42". For a group, the
/// contact ID itself is the conversation ID. In both cases uploadID must be GUID text, and the
/// image URL is sent as the message body.
/// </summary>
public bool SendUpload(string contactID,string uploadID,string imageUrl){return Invoker.TryServiceInvoke(this,"SendInstantMessage",delegate (out string status){if(this._Contacts.TryGetValue(contactID,out var contact)){string contactIdentifier=contactID;System.Guid g;if(!System.Guid.TryParse(contactID,out g)){int toId;int.TryParse(contactID,out toId);var minId=Math.Min(this.CurrentUser.UserID,toId);var maxId=Math.Max(this.CurrentUser.UserID,toId);contactIdentifier=(minId+":"+maxId);var imsg=new FriendMessage(_FriendsServiceSession.User.UserID,toId,imageUrl);imsg.UpdateStatus(Dratavo.ServiceClients.Contracts.DeliveryStatus.Error);imsg.ProcessMessage();(contact as Friend).AddMessages(new List<TimelineEvent>(){imsg});Dratavo.ServiceClients.FriendsNotificationService.SendConversationMessage(new ConversationMessageRequest(){ConversationID=contactIdentifier,ClientID=imsg.ClientID,AttachmentID=new System.Guid(uploadID),Message=imageUrl});status="Success.";return true;}else{var grp=new GroupMessage(this.CurrentUser.UserID,g,imageUrl);grp.UpdateStatus(Dratavo.ServiceClients.Contracts.DeliveryStatus.Error);grp.ProcessMessage();contact.AddMessages(new List<TimelineEvent>(){grp});Dratavo.ServiceClients.FriendsNotificationService.SendConversationMessage(new ConversationMessageRequest(){ConversationID=contactIdentifier,ClientID=grp.ClientID,AttachmentID=new System.Guid(uploadID),Message=imageUrl});}
status="Success.";return true;}else{status="Failed to find friend.";return false;}
});}
/// <summary>
/// Like SendGroupMessage, the message is added locally with Error status until the server's
/// response updates it by ClientID.
/// </summary>
public bool SendInstantMessage(int recipientID,string message){return Invoker.TryServiceInvoke(this,"SendInstantMessage",delegate (out string status){if(this._Contacts.TryGetValue(recipientID.ToString(),out var contact)){var imsg=new FriendMessage(_FriendsServiceSession.User.UserID,recipientID,message);imsg.UpdateStatus(Dratavo.ServiceClients.Contracts.DeliveryStatus.Error);
// Builds the same ordered "min:max" conversation ID that the incoming handlers split back apart.
imsg.ProcessMessage();(contact as Friend).AddMessages(new List<TimelineEvent>(){imsg});var minId=Math.Min(this.CurrentUser.UserID,recipientID);var maxId=Math.Max(this.CurrentUser.UserID,recipientID);string contactIdentifier=(minId+":"+maxId);Dratavo.ServiceClients.FriendsNotificationService.SendConversationMessage(new ConversationMessageRequest(){ConversationID=contactIdentifier,ClientID=imsg.ClientID,Message=imsg.Message});status="Success.";return true;}else{status="Failed to find friend.";return false;}
});}
/// <summary>
/// Uses CurrentConversationContactID set by the UI. An ID that no longer resolves is logged and
/// skipped.
/// </summary>
void MarkCurrentConversationAsRead(){if(!string.IsNullOrEmpty(this.CurrentConversationContactID)){MobileLogger.Info("Marking current conversation as read.");var contact=this.GetContactByID(CurrentConversationContactID);if(contact==null)MobileLogger.Error("MarkCurrentConversationAsRead: Contact is null");if(contact!=null)contact.MarkAsRead();}
else{MobileLogger.Info("No current conversation to mark as read.");}
}
/// <summary>
/// When the socket is not open, returns true without doing anything, so Disconnect reports success.
/// </summary>
public bool DisconnectFromFriendsNotificationClient(){if(this.IsConnected){return Invoker.TryServiceInvoke(this,"DisconnectFromFriendsNotificationClient",delegate (out string status){using(new SimpleTimer("FriendsNotificationClient->Disconnect()")){Dratavo.ServiceClients.FriendsNotificationService.Disconnect(true);}
status="Success.";return true;});}
return true;}
public bool UpdateGroupNotificationSettings(System.Guid groupID,GroupNotificationPreferences preference,string[]filterSet=null){return _friendsService.UpdateGroupNotificationSettings(groupID,preference);}
/// <summary>
/// Caches the settings only on success. OnInstantMessageReceived and OnGroupMessageReceived filter
/// only once this has happened.
/// </summary>
public bool GetNotificationSettings(out NotificationSettings notificationSettings){var success=_friendsService.GetNotificationSettings(out notificationSettings);if(success)this.NotificationSettings=notificationSettings;return success;}
public bool UpdateNotificationSettings(PushNotificationPreference friendMessagePushPreference,PushNotificationPreference groupMessagePushPreference,bool friendRequestPushEnabled,bool mentionsEnabled){return _friendsService.UpdateNotificationSettings(friendMessagePushPreference,groupMessagePushPreference,friendRequestPushEnabled,mentionsEnabled);}
/// <summary>
/// Resets the handle, starts the socket join and blocks for up to 30 seconds for the join response.
/// Success needs an open socket and a Successful join status. An InvalidSessionID status also
/// clears the stored session here; other failures are only logged, and Connect clears the session
/// afterwards in both cases.
/// </summary>
bool ConnectToFriendsNotificationClient(){this.friendsNotificationServiceClientConnectWaitHandler.Reset();Dratavo.ServiceClients.FriendsNotificationService.Connect(this._FriendsServiceSession.SessionID,this._FriendsServiceSession.User.UserID.ToString(),this._machineKey.ToString(),this._apiVersion.ToString());friendsNotificationServiceClientConnectWaitHandler.WaitOne(30*1000);var success=Dratavo.ServiceClients.FriendsNotificationService.SocketState==WebSocket4Net.WebSocketState.Open&&this.joinResponse!=null&&this.joinResponse.Status==Dratavo.ServiceClients.Contracts.JoinStatus.Successful;if(success)return true;if(this.joinResponse!=null&&joinResponse.Status==Dratavo.ServiceClients.Contracts.JoinStatus.InvalidSessionID){MobileLogger.Warn("FriendsServiceManager->JoinResponseReceived() JoinStatus was InvalidSessionID, deleting cached session and reattempting.");this._FriendsServiceSession=null;}
else{MobileLogger.Warn("FriendsServiceManager->JoinResponseReceived() JoinStatus was "+(this.joinResponse!=null?this.joinResponse.Status.ToString():"null")+", deleting cached session and reattempting.");}
return false;}
/// <summary>
/// The decline is sent before the system message is added to the local timeline, and the message is
/// added only if the group is known.
/// </summary>
public bool DeclineVoiceCall(System.Guid groupID,string inviteUrl){return Invoker.TryServiceInvoke(this,"DeclineVoiceCall",delegate (out string status){Dratavo.ServiceClients.Services.Instance.Calls.Decline(inviteUrl);status="Success.";var group=this.GetContactByID(groupID.ToString())as Group;if(group!=null){group.AddMessages(new List<TimelineEvent>(){GroupSystemMessage.VoiceInvitationDeclined(this.CurrentUser.UserID,groupID)});}
return true;});}
/// <summary>
/// Friend version of the decline: sends it, then adds a system message to the friend's timeline if
/// that friend is known.
/// </summary>
public bool DeclineVoiceCall(int friendID,string inviteUrl){return Invoker.TryServiceInvoke(this,"DeclineVoiceCall",delegate (out string status){Dratavo.ServiceClients.Services.Instance.Calls.Decline(inviteUrl);status="Success.";var friend=this.GetFriendByID(friendID);if(friend!=null){friend.AddMessages(new List<TimelineEvent>(){FriendSystemMessage.VoiceInvitationDeclined(this.CurrentUser.UserID,friendID)});}
return true;});}
/// <summary>
/// The call contact ID is recorded with Interlocked.Exchange, and only after SetupVoiceCall reports
/// a started call.
/// </summary>
public bool CallGroup(System.Guid groupID,bool shouldSendInvitation=false,bool shouldForce=false,int[]targetUserIds=null){MobileLogger.Info("FriendsServiceManager->CallGroup()");CallNotification callResponse;if(this._friendsService.CallGroup(groupID,this._apiVersion,out callResponse,shouldSendInvitation,shouldForce,targetUserIds)){MobileLogger.Info("FriendsServiceManager->CallGroup() - received call notification.",callResponse);if(SetupVoiceCall(callResponse)){MobileLogger.Info("FriendsServiceManager->CallGroup() successfully set up call.");Interlocked.Exchange(ref this.CurrentVoiceCallContactID,groupID.ToString());return true;}
else{MobileLogger.Info("FriendsServiceManager->CallGroup() failed to set up call.");return false;}
}else{MobileLogger.Info("FriendsServiceManager->CallGroup() failed to call group.");return false;}
}
/// <summary>
/// Same sequence as CallGroup, keyed by friend ID, without target users.
/// </summary>
public bool CallFriend(int friendID,bool shouldSendInvitation=false,bool shouldForce=false){MobileLogger.Info("FriendsServiceManager->CallFriend()");CallNotification callResponse;if(this._friendsService.CallFriend(friendID,this._apiVersion,out callResponse,shouldSendInvitation,shouldForce)){MobileLogger.Info("FriendsServiceManager->CallFriend() - call notification returned successfully: "+(callResponse!=null&&callResponse.InviteCode!=null),callResponse);if(SetupVoiceCall(callResponse)){MobileLogger.Info("FriendsServiceManager->CallFriend() successfully set up call.");Interlocked.Exchange(ref this.CurrentVoiceCallContactID,friendID.ToString());return true;}
else{MobileLogger.Info("FriendsServiceManager->CallFriend() failed to set up call.");return false;}
}else{MobileLogger.Info("FriendsServiceManager->CallFriend() failed to call friend.");return false;}
}
/// <summary>
/// Needs an active local call, and uses its CurrentCallID.
/// </summary>
public bool AddFriendToCall(int friendID){return(CurrentVoiceCall!=null)&&(_friendsService.AddFriendToCall(friendID,CurrentCallID));}
/// <summary>
/// Any existing call is hung up first, even when the new notification turns out to be null.
/// </summary>
public bool SetupVoiceCall(CallNotification callResponse){using(new SimpleTimer("Radium->SetupVoiceCall()")){HangUpCurrentVoiceCall();if(callResponse==null){MobileLogger.Info("FriendsServiceManager->SetupVoiceCall() no call notification - failing.");return false;}
// A missing GameID becomes 0. IPAddress.Parse throws on a malformed address, which the catch turns
// into a false result. AccessToken is copied only when it is greater than zero.
bool success=false;try{var connectionInfo=new VoiceConnectionInfo(){AvatarUrl=this.CurrentUser.AvatarUrl,DisplayName=this.CurrentUser.Username,GameID=callResponse.GameID??0,HostID=callResponse.HostID,HostName=callResponse.HostName,InstanceID=callResponse.CallID,InviteUrl=callResponse.InviteUrl,IPAddress=IPAddress.Parse(callResponse.IpAddress),Port=0,RegionName=callResponse.RegionName,UserID=this.CurrentUser.UserID,AuthToken=_authToken};if(callResponse.AccessToken>0)connectionInfo.AccessToken=callResponse.AccessToken;
MobileLogger.Info("FriendsServiceManager->SetupVoiceCall() created voice connection info.",connectionInfo);JoinSessionResponse joinSessionResponse;var voiceClient=VoiceClient.Connect(Constants.SecondaryVoicePorts,connectionInfo,false,this._apiVersion.ToString(),out joinSessionResponse);MobileLogger.Info("FriendsServiceManager->SetupVoiceCall() VoiceClient.Connect() returned successfully: "+(joinSessionResponse.Status==JoinSessionStatus.Successful),joinSessionResponse);
// The call fields are set before the IsReady check. If the voice session is not ready,
// HangUpCurrentVoiceCall clears them again and the method returns false.
if(joinSessionResponse.Status==JoinSessionStatus.Successful){CurrentCallID=callResponse.CallID;CurrentCallInviteUrl=callResponse.InviteUrl;CurrentCallInviteCode=CreateCallInviteCode(CurrentCallInviteUrl);CurrentVoiceCall=new AndroidVoice(voiceClient,joinSessionResponse.Users,joinSessionResponse.PendingUsers,connectionInfo);MobileLogger.Info("FriendsServiceManager->SetupVoiceCall() created current voice call.");if(CurrentVoiceCall.IsReady){success=true;CurrentVoiceCall.Start();Radium.OnStateUpdated(Radium.States.CurrentVoiceCallStart);MobileLogger.Info("FriendsServiceManager->SetupVoiceCall() call started!");}
else{HangUpCurrentVoiceCall();MobileLogger.Error("Setting up local voice session failed");}
}else{MobileLogger.Warn("VoiceClient->Connect() failed. Status: "+joinSessionResponse.Status);}
}catch(Exception ex){MobileLogger.Error("VoiceRestClient->GetVoiceSesion() raised an exception.",ex);}
return success;}
}
/// <summary>
/// Public call state. HangUpCurrentVoiceCall clears all five fields together under its lock.
/// </summary>
public AndroidVoice CurrentVoiceCall;public string CurrentVoiceCallContactID;public string CurrentCallID;public string CurrentCallInviteUrl;public string CurrentCallInviteCode;
/// <summary>
/// Takes the trailing run of letters and digits, with an optional final slash, and strips the
/// slash: "calls/AbC123/" gives "AbC123". Regex.Match returns a Match object even when nothing
/// matches, and its Value is then empty.
/// </summary>
private static readonly Regex CVCallLinkRegex=new Regex(@"([a-zA-Z0-9])*\/?$",RegexOptions.Compiled|RegexOptions.IgnoreCase|RegexOptions.Multiline);public string CreateCallInviteCode(string url){var match=CVCallLinkRegex.Match(url);return match!=null?match.Value.Replace("/",""):null;}
/// <summary>
/// Stops the call before leaving the session, then clears the fields and raises the hang-up state.
/// The result is true when no call was active, and false only if an exception was thrown, in which
/// case the fields may stay set.
/// </summary>
public bool HangUpCurrentVoiceCall(){using(new SimpleTimer("Radium->HangUpCurrentVoiceCall")){bool success=false;try{lock(this.HangupCurrentVoiceCallLock){if(CurrentVoiceCall!=null){CurrentVoiceCall.Stop();CurrentVoiceCall.LeaveSession();CurrentVoiceCall=null;CurrentCallID=null;CurrentCallInviteUrl=null;CurrentCallInviteCode=null;CurrentVoiceCallContactID=null;Radium.OnStateUpdated(Radium.States.CurrentVoiceCallHangUp);}
}
success=true;}catch(Exception ex){MobileLogger.Error("Radium->HangUpCurrentVoiceCall() raised an exception.",ex);}
return success;}
}
/// <summary>
/// Returns false when there is no active call or no service wrapper.
/// </summary>
public bool UnlockCall(){if(CurrentVoiceCall!=null&&_friendsService!=null){return _friendsService.UnlockCall(CurrentCallID);}else{return false;}
}
void HandleFriendsNotificationService_CallRespondedNotificationReceived(object sender,Dratavo.ServiceClients.FriendsNotificationService.CallRespondedNotificationReceivedEventArgs e){}
/// <summary>
/// The conversation ID is tried as a group first. Only when it does not resolve to a group does the
/// sender's friend entry get the invitation system message.
/// </summary>
void HandleFriendsNotificationService_CallNotificationReceived(object sender,Dratavo.ServiceClients.FriendsNotificationService.CallNotificationReceivedEventArgs e){var sender2=GetFriendByID(e.Contract.SenderID);var group=GetContactByID(e.Contract.ConversationID)as Group;if(group!=null){try{group.AddMessages(new List<TimelineEvent>(){GroupSystemMessage.VoiceInvitationSent(e.Contract.SenderID,group.GroupID)});}catch(Exception ex){MobileLogger.Error("Radium->HandleGroupVoiceInvitationNotification raised an exception.",ex);}
}else if(sender2!=null){try{sender2.AddMessages(new List<TimelineEvent>(){FriendSystemMessage.VoiceInvitationSent(e.Contract.SenderID,e.Contract.SenderID)});}catch(Exception ex){MobileLogger.Error("Radium->HandleVoiceDeclineNotification raised an exception.",ex);}
}
}
/// <summary>
/// A colon separates the two user IDs of a friend conversation; without one, the ID is a group
/// GUID. The friend is whichever part differs from the current user, so "17:42" seen by user 42
/// resolves 17. The lookup goes through Radium.FriendsService rather than this instance.
/// </summary>
void HandleFriendsNotificationService_ConversationReadNotificationReceived(object sender,Dratavo.ServiceClients.FriendsNotificationService.ConversationReadNotificationReceivedEventArgs e){var split=e.Contract.ConversationID.Split(new[]{':'},2);Friend friend=null;Group group=null;if(split.Length==1){group=Radium.FriendsService.GetContactByID(split[0])as Group;}else if(split.Length==2){var senderIdString="";foreach(var indiv in split){if(Radium.FriendsService.CurrentUser.UserID.ToString()!=indiv)senderIdString=indiv;}
friend=Radium.FriendsService.GetContactByID(senderIdString)as Friend;}
if(friend!=null){friend.MarkAsRead(true,e.Contract.Timestamp);}else if(group!=null){group.MarkAsRead(true,e.Contract.Timestamp);}
}
/// <summary>
/// Only applied when a current user is held; otherwise the change is logged and dropped.
/// </summary>
void HandleFriendsNotificationService_UserChangeNotificationReceived(object sender,Dratavo.ServiceClients.FriendsNotificationService.UserChangeNotificationReceivedEventArgs e){MobileLogger.Info("UserChangeNotification ConnectionStatus: "+e.Contract.User.ConnectionStatus+" CurrentUser was null: "+(this.CurrentUser==null));if(this.CurrentUser!=null)this.CurrentUser.Update(e.Contract.User);}
/// <summary>
/// Resolves the conversation the same way as the read handler, then updates the matching local
/// message by ClientID. This replaces the Error status set at send time.
/// </summary>
void HandleFriendsNotificationService_ConversationMessageResponseReceived(object sender,Dratavo.ServiceClients.FriendsNotificationService.ConversationMessageResponseReceivedEventArgs e){var split=e.Contract.ConversationID.Split(new[]{':'},2);Friend friend=null;Group group=null;if(split.Length==1){group=Radium.FriendsService.GetContactByID(split[0])as Group;}else if(split.Length==2){var senderIdString="";foreach(var indiv in split){if(Radium.FriendsService.CurrentUser.UserID.ToString()!=indiv)senderIdString=indiv;}
friend=Radium.FriendsService.GetContactByID(senderIdString)as Friend;}
if(friend!=null){friend.UpdateMessageStatus(e.Contract.ClientID,e.Contract.Status);}else if(group!=null){group.UpdateMessageStatus(e.Contract.ClientID,e.Contract.Status);}
}
/// <summary>
/// Only adds suggestions whose FriendID is new; existing entries are not replaced, unlike in
/// GetMyFriendSuggestions.
/// </summary>
private void HandleFriendsNotificationService_FriendSuggestionNotificationReceived(object sender,Dratavo.ServiceClients.FriendsNotificationService.FriendSuggestionNotificationReceivedEventArgs e){bool dirty=false;foreach(var suggestion in e.Contract.Suggestions){if(_FriendSuggestions.TryAdd(suggestion.FriendID,new FriendSuggestion(suggestion))&&!dirty)dirty=true;}
if(dirty)RefreshFriendSuggestionByAlpha();}
void HandleFriendsNotificationService_GroupChangeNotificationReceived(object sender,Dratavo.ServiceClients.FriendsNotificationService.GroupChangeNotificationReceivedEventArgs e){MobileLogger.Info("FriendsNotificationClient->GroupChange Received");if(e.Contract==null){MobileLogger.Warn("FriendsNotificationClient->GroupChange invalid contract data.");return;}
// A channel change is a Large-type group whose root ID differs from its own ID. These go to
// ProcessChannelChangeNotification with their root group and never reach the branches below. A
// channel whose root is unknown is only logged.
var isChannelChange=e.Contract.Group.GroupType==GroupType.Large&&e.Contract.Group.RootGroupID!=e.Contract.Group.GroupID;if(isChannelChange){var group=GetContactByID(e.Contract.Group.RootGroupID.ToString())as Group;if(group==null){MobileLogger.Warn("FriendsNotificationClient->GroupChange channel change with invalid root group.");}else ProcessChannelChangeNotification(group,e.Contract);return;}
// When the current user is among the members of a CreateGroup or AddUsers change, a known group is
// updated and passed through UpdateGroups so its channels merge too. An unknown group is added and
// asked to load its details.
var rootGroupChange=e.Contract.Group.RootGroupID==e.Contract.Group.GroupID;var isLocalUserNotification=(e.Contract.Members!=null&&e.Contract.Members.FirstOrDefault(m=>m.UserID==this.CurrentUser.UserID)!=null)&&((e.Contract.ChangeType==GroupChangeType.CreateGroup&&!isChannelChange)||e.Contract.ChangeType==GroupChangeType.AddUsers);if(isLocalUserNotification){Contact contact;if(this._Contacts.TryGetValue(e.Contract.Group.GroupID.ToString(),out contact)){((Group)contact).Update(e.Contract.Group);this.UpdateGroups(new GroupNotification[] {e.Contract.Group});}else{contact=new Group(e.Contract.Group);this._Contacts.TryAdd(e.Contract.Group.GroupID.ToString(),contact);((Group)contact).LoadDetails(true);}
// Rebuilds the lists at once and also queues the debounced update. The change-type branches below
// still run afterwards.
this.RefreshContacts();this.OnContactsUpdated();}
// RemoveGroup drops a root group. For a non-root group, it only removes the channel ID from the
// root. ChangeInfo updates the group under its own ID whether or not it is a root.
if(e.Contract.ChangeType==GroupChangeType.RemoveGroup){if(rootGroupChange){if(_Contacts.TryRemove(e.Contract.Group.GroupID.ToString(),out var contact)){this.OnContactsUpdated();}
}else{if(_Contacts.TryGetValue(e.Contract.Group.RootGroupID.ToString(),out var contact)){((Group)contact).RemoveChanenlID(e.Contract.Group.GroupID);this.OnContactsUpdated();}
}
}else if(e.Contract.ChangeType==GroupChangeType.ChangeInfo){if(rootGroupChange){if(_Contacts.TryGetValue(e.Contract.Group.GroupID.ToString(),out var contact)){((Group)contact).Update(e.Contract.Group);this.OnContactsUpdated();}
}else{if(_Contacts.TryGetValue(e.Contract.Group.GroupID.ToString(),out var contact))
{
((Group)contact).Update(e.Contract.Group);this.OnContactsUpdated();}
}
}else if(e.Contract.ChangeType==GroupChangeType.CreateGroup){if(_Contacts.TryGetValue(e.Contract.Group.GroupID.ToString(),out var contact)){((Group)contact).Update(e.Contract.Group);}
else{_Contacts.TryAdd(e.Contract.Group.GroupID.ToString(),new Group(e.Contract.Group));}
// CreateGroup adds or updates the group and then runs UpdateGroups to register its channels. In
// the branches that follow, RemoveUsers drops the group only when the current user is among the
// removed members, and GroupReorganized updates the group and its known child groups. Role,
// permission and voice-session changes apply to the root group. AddUsers, UpdateUsers and voice
// join or leave do nothing here.
UpdateGroups(new Dratavo.ServiceClients.Contracts.GroupNotification[] {e.Contract.Group});RefreshContacts();this.OnContactsUpdated();}
else if(e.Contract.ChangeType==GroupChangeType.AddUsers){}
else if(e.Contract.ChangeType==GroupChangeType.RemoveUsers){if(e.Contract.Members!=null&&e.Contract.Members.FirstOrDefault(m=>m.UserID==this.CurrentUser.UserID)!=null){_Contacts.TryRemove(e.Contract.Group.GroupID.ToString(),out var contact);RefreshContacts();this.OnContactsUpdated();}
}else if(e.Contract.ChangeType==GroupChangeType.UpdateUsers){}
else if(e.Contract.ChangeType==GroupChangeType.GroupReorganized){if(_Contacts.TryGetValue(e.Contract.Group.GroupID.ToString(),out var contact)){((Group)contact).Update(e.Contract.Group);foreach(var subGroup in e.Contract.ChildGroups){if(_Contacts.TryGetValue(subGroup.GroupID.ToString(),out var subContact)){((Group)subContact).Update(subGroup);}
}
}
}else if(e.Contract.ChangeType==GroupChangeType.RoleNamesChanged){if(_Contacts.TryGetValue(e.Contract.Group.RootGroupID.ToString(),out var contact)){((Group)contact).UpdateRoles(e.Contract.Group.Roles);}
}else if(e.Contract.ChangeType==GroupChangeType.PermissionsChanged){if(_Contacts.TryGetValue(e.Contract.Group.RootGroupID.ToString(),out var contact)){((Group)contact).UpdatePermissions(e.Contract.Group.RolePermissions);}
}else if(e.Contract.ChangeType==GroupChangeType.VoiceSessionStarted){if(_Contacts.TryGetValue(e.Contract.Group.RootGroupID.ToString(),out var contact)){((Group)contact).UpdateVoiceSessionCode(e.Contract.Group.VoiceSessionCode);}
}else if(e.Contract.ChangeType==GroupChangeType.VoiceSessionEnded){if(_Contacts.TryGetValue(e.Contract.Group.RootGroupID.ToString(),out var contact)){((Group)contact).UpdateVoiceSessionCode(null);}
}else if(e.Contract.ChangeType==GroupChangeType.VoiceSessionUserJoined||e.Contract.ChangeType==GroupChangeType.VoiceSessionUserLeft){}
}
/// <summary>
/// Returns immediately if either the root group or the contract is null.
/// </summary>
void ProcessChannelChangeNotification(Group rootGroup,GroupChangeNotification contract){if(rootGroup==null||contract==null){return;}
// A created channel is merged through UpdateGroups. A removed channel is unlinked from its root
// and dropped from the dictionary, the lists are rebuilt, and then the removed channel is told the
// current user lost access.
var change=contract.ChangeType;try{switch(change){case GroupChangeType.CreateGroup:MobileLogger.Info("FriendsServiceManager->ProcessChannelChangeNotification() create channel.");UpdateGroups(new Dratavo.ServiceClients.Contracts.GroupNotification[] {contract.Group});break;case GroupChangeType.RemoveGroup:MobileLogger.Info("FriendsServiceManager->ProcessChannelChangeNotification() remove channel.");rootGroup.RemoveChanenlID(contract.Group.GroupID);_Contacts.TryRemove(contract.Group.GroupID.ToString(),out var removedChannel);this.RefreshContacts();this.OnContactsUpdated();((Group)removedChannel).OnCurrentUserLostAccess();break;case GroupChangeType.PermissionsChanged:
case GroupChangeType.RoleNamesChanged:
// An unknown channel is merged through UpdateGroups instead. For a known one, access is checked
// before and after the update, and OnCurrentUserLostAccess fires only when access goes from true
// to false.
case GroupChangeType.ChangeInfo:var channel=GetContactByID(contract.Group.GroupID.ToString())as Group;if(channel==null){UpdateGroups(new Dratavo.ServiceClients.Contracts.GroupNotification[] {contract.Group});break;}var currentUserHasAccess=channel.GetUserAccessStatus(this.CurrentUser.UserID);channel.Update(contract.Group);if(currentUserHasAccess&&!channel.GetUserAccessStatus(this.CurrentUser.UserID)){MobileLogger.Info("FriendsServiceManager->ProcessChannelChangeNotification() user lost access.");channel.OnCurrentUserLostAccess();}
break;default:break;}
}catch(Exception ex){MobileLogger.Error("FriendsServiceManager->ProcessChannelChangeNotification() failed with an exception.",ex);}
}
/// <summary>
/// Ignores null contracts and Liked notifications. Conversation IDs are resolved as in the other
/// handlers: no colon means a group, "a:b" means the friend who is not the current user.
/// </summary>
void HandleFriendsNotificationService_ConversationMessageNotificationReceived(object sender,Dratavo.ServiceClients.FriendsNotificationService.ConversationMessageNotificationReceivedEventArgs e){if(e.Contract==null||e.Contract.NotificationType==ConversationNotificationType.Liked)return;var split=e.Contract.ConversationID.Split(new[]{':'},2);Friend friend=null;Group group=null;if(split.Length==1){group=GetContactByID(split[0])as Group;}else if(split.Length==2){var senderIdString="";foreach(var indiv in split){if(this.CurrentUser.UserID.ToString()!=indiv)senderIdString=indiv;}
friend=GetContactByID(senderIdString)as Friend;}
// The unread count goes up only for messages from someone else, outside the open conversation,
// with a timestamp after DateRead.
if(friend!=null){var message=new FriendMessage(e.Contract);message.ProcessMessage();friend.AddMessages(new List<TimelineEvent>(){message});if(e.Contract.SenderID!=this.CurrentUser.UserID&&e.Contract.ContactID!=this.CurrentConversationContactID&&e.Contract.Timestamp.FromEpochMilliconds()>friend.DateRead){friend.UnreadCount++;}
// Recency follows the message time, so the contact moves to the top of the recency views. An open
// conversation is marked read at once.
friend.Recency=e.Contract.Timestamp.FromEpochMilliconds();if(friend.ID==this.CurrentConversationContactID){friend.MarkAsRead(false);}
OnInstantMessageReceived(message,friend);}else if(group!=null){var message=new GroupMessage(e.Contract);message.ProcessMessage();
// Same unread rule as for friends, applied to the group.
group.AddMessages(new List<TimelineEvent>(){message});if(e.Contract.SenderID!=this.CurrentUser.UserID&&e.Contract.ContactID!=this.CurrentConversationContactID&&e.Contract.Timestamp.FromEpochMilliconds()>group.DateRead){group.UnreadCount++;}
group.Recency=e.Contract.Timestamp.FromEpochMilliconds();if(group.ID==this.CurrentConversationContactID){group.MarkAsRead(false);}
// A channel message also refreshes the root group's unread total and moves the root's Recency to
// the channel's, so the server entry reorders too.
if(group.IsChannel){var parent=group.RootGroup;if(parent!=null){parent.UnreadCount=parent.CalculateUnreadCount();parent.Recency=group.Recency;}
}
OnGroupMessageReceived(message,group);}
// Queued once for either path, and also when neither a friend nor a group resolved.
OnContactsUpdated();}
/// <summary>
/// The debounced update runs only when the friend was actually present.
/// </summary>
void HandleFriendsNotificationService_FriendshipRemovedNotificationReceived(object sender,Dratavo.ServiceClients.FriendsNotificationService.FriendshipRemovedNotificationReceivedEventArgs e){if(_Contacts.TryRemove(e.Contract.FriendID.ToString(),out var contact)){this.OnContactsUpdated();}
}
/// <summary>
/// Adds or updates any friendship status, so pending requests arrive here too and show up in
/// FriendRequests and FriendRequestsSent after the rebuild.
/// </summary>
void HandleFriendsNotificationService_FriendshipChangeNotificationReceived(object sender,Dratavo.ServiceClients.FriendsNotificationService.FriendshipChangeNotificationReceivedEventArgs e){var friendID=e.Contract.Friendship.OtherUserID.ToString();if(_Contacts.TryGetValue(friendID,out var contact)){((Friend)contact).Update(e.Contract.Friendship);OnContactsUpdated();}
else{_Contacts.TryAdd(friendID,new Friend(e.Contract.Friendship));OnContactsUpdated();}
}
/// <summary>
/// A disconnect with reason None is not passed on to subscribers.
/// </summary>
void HandleClientDisconnected(object sender,Dratavo.ServiceClients.FriendsNotificationService.ClientDisconnectedEventArgs e){_FriendNotificationClientWaitHandler.Reset();if(e.Reason!=Dratavo.ServiceClients.WebSocketClient.DisconnectReason.None){MobileLogger.Info("Client Disconnected: "+e.Reason);OnClientDisconnected(e.Reason);}
}
/// <summary>
/// joinResponse is stored before the handle is set, so the waiting connect thread reads the new
/// response when it wakes.
/// </summary>
void HandleFriendsNotificationService_JoinResponseReceived(object sender,Dratavo.ServiceClients.FriendsNotificationService.JoinResponseReceivedEventArgs e){this.joinResponse=e.Contract;this.friendsNotificationServiceClientConnectWaitHandler.Set();}
/// <summary>
/// The server time is labelled as UTC without conversion, and the offset is local UTC minus server
/// time. A local clock at 12:00:05 against a server at 12:00:00 gives +5 seconds.
/// </summary>
void HandleFriendsNotificationService_ClientConnected(object sender,Dratavo.ServiceClients.FriendsNotificationService.ClientConnectedEventArgs e){this.ServerOffset=(DateTime.UtcNow-DateTime.SpecifyKind(e.Response.ServerTime,DateTimeKind.Utc));}
/// <summary>
/// Returns false without a service call when the ID is not a known group or that group is not a
/// server.
/// </summary>
public bool GetServerMembers(System.Guid serverID){var contact=GetContactByID(serverID.ToString())as Group;if(contact==null||!contact.IsServer)return false;return _friendsService.LoadServerMembers(serverID);}
/// <summary>
/// Filter values for SearchContacts. All, the default, applies no type filter beyond the public
/// filter.
/// </summary>
public enum SearchContactsFilters{All=0,Favorites=1,Groups=2,Friends=3}
public enum SearchContactsSorts{Recency=0,Alpha=1}
}
}
