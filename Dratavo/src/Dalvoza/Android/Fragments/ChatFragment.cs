/*
 * Shows the chat screen for one contact (a friend, a normal group or a channel), letting the user
 * page through history, send text with @mentions and upload an image. The contact ID comes from
 * the fragment arguments. ContactIsValid resolves it through Radium.FriendsService into _contact,
 * and SetupChatForContact then subscribes to the contact's events, attaches the list adapter and
 * starts the first load. If the contact can't be resolved yet, _waitingOnContact stays set until a
 * Radium state update finds it. Message loads run on background tasks that call the contact's
 * LoadMoreMessages, and their results come back through MoreMessagesLoaded or NoMessagesLoaded,
 * which are posted to the UI thread. OnPause removes what SubscribeToContact attached, and
 * OnResume attaches it again through SetupChatForContact.
 */
namespace Dalvoza.Android.Fragments
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Concurrent;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Linq;
    using System.Text.RegularExpressions;

    using Common;

    using Dalvoza.Android.Adapters;
    using Dalvoza.Android.Activities;
    using Dalvoza.Android.Extensions;

    using Java.Lang;

    using Newtonsoft.Json;

    using global::Android.App;
    using global::Android.Content;
    using global::Android.Content.PM;
    using global::Android.Media;
    using global::Android.OS;
    using global::Android.Views;
    using global::Android.Support.V4.Widget;
    using global::Android.Views.InputMethods;
    using global::Android.Widget;
    using global::Android.Runtime;
    using global::Android.Support.V7.Widget;
    using global::Android.Graphics;
    using global::Android.Provider;
    using Java.IO;
    using global::Android.Net;
    using global::Android.Graphics.Drawables;
    using global::Android.Util;
    using global::Android.Support.V4.Content.Res;
    using global::Android.Text;

    using ModernHttpClient;

    using Group = Common.Group;

    /// <summary>
    /// Implements the swipe-to-refresh listener, so pulling down on the message list calls
    /// OnRefresh, which either starts the first load or asks for an older page.
    /// </summary>
    public class ChatFragment : BaseFragment, global::Android.Support.V4.Widget.SwipeRefreshLayout.IOnRefreshListener
    {
        /// <summary>
        /// The resolved conversation partner. Every call to ContactIsValid overwrites it with a
        /// fresh lookup, possibly null, so that call is both a check and a refresh.
        /// </summary>
        Contact _contact;
        ListView _listView;
        EditText _message;
        ChatListAdapter _adapter;
        View _placeholder;
        ImageView _avatar;
        TextView _relationship;
        SwipeRefreshLayout _swipeRefreshLayout;
        LinearLayout _loadingIndicator;
        /// <summary>
        /// True while the contact ID in the arguments has not resolved. OnRadiumStateUpdated clears
        /// it once ContactsUpdated or ConnectSucceeded finds the contact.
        /// </summary>
        bool _waitingOnContact;
        /// <summary>
        /// Message count taken before a page load. OnMoreMessagesLoaded subtracts it from the new
        /// count to learn how many older messages arrived, then stores the new count here.
        /// </summary>
        int _previousMessageCount;
        int _currentWordIndex;
        /// <summary>
        /// Set once a load brings back nothing new or the contact reports no messages. Nothing in
        /// this class sets it back to false, so scroll-triggered paging stays off for the life of
        /// this fragment instance.
        /// </summary>
        bool _noMoreMessages = false;
        /// <summary>
        /// Guards SubscribeToContact so the contact's handlers are attached only once. OnPause
        /// detaches them and clears this flag.
        /// </summary>
        bool _subscribed = false;
        Dictionary<GroupMember, int> _groupMembers = new Dictionary<GroupMember, int>();
        ListView _mentionListView;
        /// <summary>
        /// The sender ID and list position of the last tapped avatar, both read from the view's Tag
        /// in OnClickAvatar. The context menu handlers use them afterwards.
        /// </summary>
        int _clickedSenderID;
        int _clickedPosition;
        /// <summary>
        /// File URI given to camera apps as the capture target. OnActivityResult decodes this file
        /// when the result is treated as a camera capture.
        /// </summary>
        global::Android.Net.Uri _outputFileUri;
        /// <summary>
        /// Ties the chooser started in OnClickUploadAttachment to its result in OnActivityResult.
        /// </summary>
        int _imageRequestCode = 1000;
        /// <summary>
        /// Used to show the empty-chat placeholder one second after a load reports that no more
        /// messages exist.
        /// </summary>
        DebounceTimer _newMessagesTimer;
        /// <summary>
        /// channelLock guards isHandlingChannelAccess, so the lost-access alert is handled once per
        /// fragment even if the event fires several times or ContactIsValid also triggers it.
        /// </summary>
        System.Object channelLock = new System.Object();
        bool isHandlingChannelAccess = false;
        /// <summary>
        /// ContactIsValid signals this when the contact resolves. OnCreateOptionsMenu blocks a
        /// background task on it to build the menu later. It is never reset, so once signalled
        /// later waits return immediately.
        /// </summary>
        ManualResetEvent contactLoadedWaitHandler = new ManualResetEvent(false);
        /// <summary>
        /// Serialises the check, in LoadMoreMessages and OnListViewScroll, of whether a page load
        /// is already running or the first page is still missing.
        /// </summary>
        System.Object loadMoreMessagesLock = new System.Object();
        Regex CheckMentionRegex = new Regex(@"(?<=\s|^)\@([A-Za-z0-9\-_]+)?$", RegexOptions.Compiled);

        /// <summary>
        /// Stores the contact ID, and whether the screen was opened from a notification, in
        /// Arguments, where OnCreate and ContactIsValid read them back.
        /// </summary>
        public static ChatFragment NewInstance(string contactID, bool fromNotification)
        {
            var chatFragment = new ChatFragment
            {
                Arguments = new Bundle()
            };
            chatFragment.Arguments.PutString("contactID", contactID);
            chatFragment.Arguments.PutBoolean("fromNotification", fromNotification);

            return chatFragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            HasOptionsMenu = true;

            _newMessagesTimer = new DebounceTimer();

            // Opened from a notification, the contacts may not be loaded yet, so the fragment
            // waits for them instead of closing. Otherwise a contact that does not resolve closes
            // the activity at once.
            var fromNotification = Arguments.GetBoolean("fromNotification", false);

            if (!fromNotification)
            {
                // if the contact doesn't resolve, then finish; it has been deleted or account restricted
                if (!ContactIsValid())
                {
                    Activity.Finish();
                }
            }
            else
            {
                // OnRadiumStateUpdated completes the setup once a contacts update or a reconnect
                // makes the contact resolvable.
                _waitingOnContact = true;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (container == null)
            {
                // The fragment is not visible (not in foreground), so we don't
                // instantiate any of the views.
                return null;
            }

            // Inflated without attaching, because the fragment framework adds the returned view to
            // the container itself.
            var view = inflater.Inflate(Resource.Layout.Chat, container, false);

            ((BaseActivity)Activity).ParentLayout = view.FindViewById(Resource.Id.mainLayout);

            _swipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe_refresh_layout);
            _swipeRefreshLayout.SetOnRefreshListener(this);
            _swipeRefreshLayout.SetColorSchemeResources(Resource.Color.highlight);

            _placeholder = view.FindViewById(Resource.Id.placeholder);
            _avatar = view.FindViewById<ImageView>(Resource.Id.avatar);
            _relationship = view.FindViewById<TextView>(Resource.Id.relationship);

            _listView = view.FindViewById<ListView>(Resource.Id.list);
            _listView.Divider = null;
            _listView.DividerHeight = 0;
            // AlwaysScroll keeps the list pinned to the newest message as rows are added.
            // OnListViewScroll switches it off while the user is reading older messages.
            _listView.TranscriptMode = TranscriptMode.AlwaysScroll;
            _listView.Scroll += OnListViewScroll;

            _mentionListView = view.FindViewById<ListView>(Resource.Id.mentionList);


            _loadingIndicator = view.FindViewById<LinearLayout>(Resource.Id.loadingIndicator);

            // Tint loading progress bar indicator
            var firstChild = _loadingIndicator.GetChildAt(0) as ProgressBar;
            if (firstChild != null)
            {
                // Tints the indeterminate progress bar, if the indicator's first child is one,
                // with the highlight colour used for the refresh spinner.
                firstChild.IndeterminateDrawable.SetColorFilter(Resources.GetColor(Resource.Color.highlight), PorterDuff.Mode.SrcIn);
            }

            _message = view.FindViewById<EditText>(Resource.Id.message);
            _message.FocusChange += OnMessageFocusChange;
            _message.TextChanged += OnMessageTextChange;

            var send = view.FindViewById<Button>(Resource.Id.send);
            send.Click += OnClickSendMessage;

            var btnUploadAttachment = view.FindViewById<ImageButton>(Resource.Id.btn_upload_attachment);
            btnUploadAttachment.Click += OnClickUploadAttachment;

            // This checks again because OnCreate may only have set _waitingOnContact for a
            // notification launch. If the contact still doesn't resolve, setup is left to
            // OnRadiumStateUpdated.
            if (!ContactIsValid())
            {
                _waitingOnContact = true;
                ((ChatActivity)Activity).HideProgressBar();
            }
            else
            {
                SetupChatForContact();
            }

            return view;
        }

        /// <summary>
        /// Picks the menu by contact kind, in this order: friend, group whose Type is Normal, then
        /// channel. A Normal group therefore gets the chat menu even if it is also a channel. A
        /// group that matches neither gets no menu.
        /// </summary>
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            if (_contact is Friend)
            {
                inflater.Inflate(Resource.Menu.FriendProfileMenu, menu);
            }
            else if (_contact is Group && ((Group)_contact).Type == Dratavo.ServiceClients.Contracts.GroupType.Normal)
            {
                inflater.Inflate(Resource.Menu.ChatMenu, menu);
            }
            else if (_contact is Group && ((Group)_contact).IsChannel)
            {
                inflater.Inflate(Resource.Menu.GroupProfileMenu, menu);
            }
            else if (_contact == null)
            {
                // Wait for the contact to resolve, then build the menu
                Task.Factory.StartNew(() => {
                    // Waits up to 20 seconds for ContactIsValid to signal, then calls this method
                    // again on the UI thread. If the wait times out and _contact is still null,
                    // that call starts another wait.
                    contactLoadedWaitHandler.WaitOne(20000);
                    if (Activity != null)
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            OnCreateOptionsMenu(menu, inflater);
                        });
                    }
                });
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            // Radium state updates are handled only while the fragment is resumed; OnPause removes
            // this handler.
            Radium.StateUpdated += OnRadiumStateUpdated;

            if (_adapter != null)
                _adapter.Resume();

            if (_contact != null)
            {
                // Tells the friends service which conversation is on screen; OnPause clears it
                // again.
                Radium.FriendsService.CurrentConversationContactID = _contact.ID;
                // Calls SetupChatForContact to attach again the contact handlers that OnPause
                // removed, since OnPause also cleared _subscribed.
                SetupChatForContact();
                _contact.MarkAsRead(false, default(DateTime));
            }

            // Shows the activity's progress bar while contacts are only partly loaded, meaning
            // some are known but loading has not completed.
            if (Radium.FriendsService.ContactsByAlpha.Count > 0 && !Radium.FriendsService.ContactsHaveLoaded)
            {
                ((ChatActivity)Activity).ShowProgressBar();
            }
        }

        public override void OnPause()
        {
            base.OnPause();

            // Clearing the current conversation ID and detaching every handler reverses what
            // OnResume and SubscribeToContact set up.
            Radium.FriendsService.CurrentConversationContactID = null;
            Radium.StateUpdated -= OnRadiumStateUpdated;

            if (_contact != null)
            {
                _contact.PropertyChanged -= OnContactPropertyChanged;
                _contact.MoreMessagesLoaded -= OnMoreMessagesLoaded;
                _contact.NoMessagesLoaded -= OnNoMessagesLoaded;

                if (_contact is Group)
                    ((Group)_contact).CurrentUserLostAccess -= OnCurrentUserLostAccess;

                _adapter.Pause();
            }

            // Cleared so that the next SetupChatForContact attaches the handlers again.
            _subscribed = false;
        }

        /// <summary>
        /// All view work here is posted with RunOnUiThread, so the method does not depend on which
        /// thread raises StateUpdated.
        /// </summary>
        void OnRadiumStateUpdated(object sender, Radium.StateUpdatedEventArgs args)
        {
            switch (args.State)
            {
                case Common.Radium.States.ContactsUpdated:

                    // Matters only while the contact was unresolved. Once it resolves, the loading
                    // indicator is hidden and the chat is set up on the UI thread.
                    if (_waitingOnContact)
                    {
                        if (ContactIsValid() == true)
                        {
                            AndroidUtils.Debug("ChatFragment => OnRadiumStateUpdated() - ContactsUpdated ContactIsValid");
                            Activity.RunOnUiThread(() =>
                            {
                                _waitingOnContact = false;
                                HideLoadingIndicator();
                                SetupChatForContact();
                            });
                        }
                    }

                    break;

                case Common.Radium.States.GetContactsCompleted:

                    // All contacts have loaded. If this contact still doesn't resolve, it no
                    // longer exists for this user, so the spinner stops and the activity closes.
                    Activity.RunOnUiThread(() => {
                        ((ChatActivity)Activity).HideProgressBar();
                        if (!ContactIsValid())
                        {
                            _swipeRefreshLayout.Refreshing = false;
                            Activity.Finish();
                        }
                    });

                    break;

                case Common.Radium.States.ConnectSucceeded:

                    // After a connect, the chat is set up and the first page is requested again.
                    // Messages are marked read only if the first page had already arrived.
                    if (ContactIsValid() == true)
                    {
                        AndroidUtils.Debug("ChatFragment => OnRadiumStateUpdated() - ConnectSucceeded ContactIsValid");
                        Activity.RunOnUiThread(() =>
                        {
                            _waitingOnContact = false;
                            HideLoadingIndicator();
                            SetupChatForContact();

                            LoadFreshMessages();

                            if (_contact != null && _contact.InitialMessagesLoaded)
                            {
                                _contact.MarkAsRead(false, default(DateTime));
                            }
                        });
                    }

                    break;

            }
        }

        void OnContactPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Any change to the contact's message collection hides the empty-chat placeholder.
            if (args.PropertyName.Equals("MessagesByTimestamp"))
            {
                Activity.RunOnUiThread(HidePlaceholder);
            }
        }

        public void OnRefresh()
        {
            // There are three cases. If a load is already running, the spinner is stopped and
            // nothing else happens. If the first page hasn't loaded, a fresh load starts.
            // Otherwise an older page is requested. A null _contact falls through to
            // LoadMoreMessages.
            if (_contact != null && _contact.IsLoadingMoreMessages && _swipeRefreshLayout != null)
            {
                // Don't do anything
                _swipeRefreshLayout.Refreshing = false;
            }
            else if (_contact != null && _contact.InitialMessagesLoaded == false)
            {
                LoadFreshMessages();
            }
            else
            {
                LoadMoreMessages();
            }
        }

        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);

            // Only some menus contain the favourite items, so both are looked up first. Then
            // exactly one is shown, matching the contact's current favourite state.
            if (menu.FindItem(Resource.Id.addFavorite) != null && menu.FindItem(Resource.Id.removeFavorite) != null)
            {
                menu.FindItem(Resource.Id.addFavorite).SetVisible(!_contact.IsFavorite);
                menu.FindItem(Resource.Id.removeFavorite).SetVisible(_contact.IsFavorite);

            }

            // Toggles mute/unmute
            if (_contact is Group)
            {
                var groupContact = _contact as Group;
                if (menu.FindItem(Resource.Id.muteGroup) != null && menu.FindItem(Resource.Id.unmuteGroup) != null)
                {
                    // Only Disabled and Enabled change the items. Any other preference leaves both
                    // as the menu resource defines them.
                    if (groupContact.NotificationPreference == Dratavo.ServiceClients.Contracts.NotificationPreference.Disabled)
                    {
                        // Hide Mute Option
                        menu.FindItem(Resource.Id.muteGroup).SetVisible(false);
                        menu.FindItem(Resource.Id.unmuteGroup).SetVisible(true);
                    }
                    else if (groupContact.NotificationPreference == Dratavo.ServiceClients.Contracts.NotificationPreference.Enabled)
                    {
                        // Hide Unmute Option
                        menu.FindItem(Resource.Id.muteGroup).SetVisible(true);
                        menu.FindItem(Resource.Id.unmuteGroup).SetVisible(false);
                    }
                }
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Both casts are taken up front. Each item handler checks that the contact is the kind
            // it needs and returns true even when it does nothing. Only unknown IDs reach the base
            // class.
            var group = _contact as Group;
            var friend = _contact as Friend;

            switch (item.ItemId)
            {
                case Resource.Id.addToGroup:
                    if (group != null)
                    {
                        var intent = new Intent(Activity,
                            typeof(GroupAddFriendActivity));
                        intent.PutExtra("groupID", group.GroupID.ToString());
                        StartActivity(intent);
                    }
                    return true;
                case Resource.Id.muteGroup:
                    if (group != null)
                    {
                        // Mute runs off the UI thread. A failure alerts the user only if the
                        // fragment is still attached to an activity.
                        Task.Factory.StartNew(() => {
                            var success = group.Mute();
                            if (!success && Activity != null)
                            {
                                Activity.RunOnUiThread(() =>
                                {
                                    AndroidUtils.Alert(Activity,
                                                       Resource.String.group_mute_failed_title,
                                                       Resource.String.group_mute_failed_message);
                                });
                            }  
                        }); 
                    }
                    return true;
                case Resource.Id.unmuteGroup:
                    if (group != null)
                    {
                        // Unmute follows the same pattern as mute, reporting failure with the same
                        // title and message strings.
                        Task.Factory.StartNew(() => {
                            var success = group.Unmute();
                            if (!success && Activity != null)
                            {
                                Activity.RunOnUiThread(() =>
                                {
                                    AndroidUtils.Alert(Activity,
                                                       Resource.String.group_mute_failed_title,
                                                       Resource.String.group_mute_failed_message);
                                });
                            }  
                        }); 
                    }
                    return true;
                case Resource.Id.groupMembers:
                    if (group != null)
                    {
                        var intent = new Intent(Activity,
                            typeof(GroupMembersActivity));
                        intent.PutExtra("groupID", group.GroupID.ToString());
                        StartActivity(intent);
                    }
                    return true;
                case Resource.Id.addFavorite:
                case Resource.Id.removeFavorite:
                    // Both favourite items share one handler that flips the current state, because
                    // OnPrepareOptionsMenu shows only one of them at a time.
                    Task.Factory.StartNew(() => {
                        var success = _contact.ToggleFavorite();
                        if (!success && Activity != null)
                            {
                                Activity.RunOnUiThread(() =>
                                {
                                    AndroidUtils.Alert(Activity,
                                                       Resource.String.group_mute_failed_title,
                                                       Resource.String.group_mute_failed_message);
                                });
                            }
                    });
                    return true;
                case Resource.Id.callGroup:
                    LaunchCallGroupDialog(group);
                    return true;
                case Resource.Id.callFriend:
                    if (friend != null)
                    {
                        // The voice service is started only when no call is active. Either way the
                        // call screen opens, so during an existing call it simply shows that call.
                        if (Radium.FriendsService.CurrentVoiceCall == null)
                        {
                            var voiceServiceIntent = new Intent(Activity, typeof(VoiceService));
                            voiceServiceIntent.PutExtra(VoiceService.VoiceServiceIntentKey, 0);
                            voiceServiceIntent.PutExtra(VoiceService.FriendIdIntentKey,
                                                         friend.UserID.ToString());
                            Activity.StartService(voiceServiceIntent);
                        }

                        Activity.StartActivity(new Intent(Activity, typeof(CallActivity)));
                    }
                    return true;
                case Resource.Id.viewProfile:
                    if (friend != null)
                    {
                        var intent = new Intent(Activity, typeof(ProfileActivity));
                        intent.PutExtra("userID", friend.UserID);
                        StartActivity(intent);
                    }
                    return true;
                case Resource.Id.viewServerList:
                    // Channels open the server list for their root group. A group with no root
                    // group does nothing.
                    if (group != null && group.RootGroup != null)
                    {
                        var intent = new Intent(Activity, typeof(ServerListActivity));
                        intent.PutExtra("contactID", group.RootGroup.GroupID.ToString());
                        StartActivity(intent);
                    }
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        void LaunchCallGroupDialog(Group group)
        {
            // Groups with 10 or more members get a warning the user must confirm before calling,
            // while smaller groups call straight away. For example, 12 members shows the dialog
            // and 9 do not.
            if (group.MemberCount >= 10)
            {
                new AlertDialog.Builder(Activity)
                    .SetMessage(Resource.String.group_call_limit_warning_message)
                    .SetNegativeButton(Resource.String.cancel, (sender, args) =>
                    {
                        ((IDialogInterface)sender).Dismiss();
                    })
                    .SetPositiveButton(Resource.String.group_call_limit_warning_positive_label, (sender, args) =>
                    {
                        CallGroup(group);
                    })
                    .SetCancelable(true)
                    .Show();
            }
            else
            {
                CallGroup(group);
            }
        }

        void CallGroup(Group group)
        {
            if (group != null)
            {
                // As with friend calls, the voice service is started for this group only when no
                // call is running, and the call screen is opened regardless.
                if (Radium.FriendsService.CurrentVoiceCall == null)
                {
                    var voiceServiceIntent = new Intent(Activity, typeof(VoiceService));
                    voiceServiceIntent.PutExtra(VoiceService.VoiceServiceIntentKey, 1);
                    voiceServiceIntent.PutExtra(VoiceService.GroupIdIntentKey,
                        group.GroupID.ToString());
                    Activity.StartService(voiceServiceIntent);
                }

                Activity.StartActivity(new Intent(Activity, typeof(CallActivity)));
            }
        }

        void SubscribeToContact()
        {
            // Calls after the first return immediately until OnPause clears _subscribed. The first
            // call records the current conversation and attaches the contact's events.
            if (_subscribed) return;
            _subscribed = true;

            Radium.FriendsService.CurrentConversationContactID = _contact.ID;

            _contact.PropertyChanged += OnContactPropertyChanged;
            _contact.MoreMessagesLoaded += OnMoreMessagesLoaded;
            _contact.NoMessagesLoaded += OnNoMessagesLoaded;

            // Only groups raise CurrentUserLostAccess, so only they get that handler.
            if (_contact is Group)
                ((Group)_contact).CurrentUserLostAccess += OnCurrentUserLostAccess;
        }

        void OnCurrentUserLostAccess(object sender, EventArgs e)
        {
            // Runs off the UI thread. If the lost channel was its root group's last active
            // channel, that pointer is cleared and the root's default channel becomes the place to
            // go. Otherwise the activity just closes when the user dismisses the alert.
            Task.Factory.StartNew(() => {
                // Don't do multiple receives of a can't-access-channel-anymore event
                lock (channelLock)
                {
                    // The flag is never cleared, so one fragment instance shows this alert at most
                    // once.
                    if (isHandlingChannelAccess) return;
                    isHandlingChannelAccess = true;
                }

                var currentChannel = _contact as Common.Group;
                // An empty string means no replacement channel; the alert callback tests it with
                // IsNullOrEmpty.
                var defaultID = "";
                if (currentChannel != null)
                {
                    if (currentChannel.RootGroup != null && currentChannel.RootGroup.LastActiveChannelID == currentChannel.GroupID)
                    {
                        // Guid.Empty resets the root's last active channel, so the inaccessible
                        // channel is not picked up again from there.
                        currentChannel.RootGroup.LastActiveChannelID = Guid.Empty;
                        defaultID = currentChannel.RootGroup.DefaultChannelID.ToString();
                    }
                }
                
                if (Activity != null)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        AndroidUtils.Alert(Activity,
                                           Resource.String.channel_access_lost_title,
                                           Resource.String.channel_access_lost_message,
                                           (s, a) =>
                                           { // Close this channel
                                               // The fragment may have been detached while the
                                               // alert was open, so Activity is checked again
                                               // inside the callback.
                                               if (Activity != null)
                                               {
                                                   if (!string.IsNullOrEmpty(defaultID))
                                                   {
                                                       // Opens the default channel in a new ChatActivity
                                                       // and then closes this one.
                                                       var intent = new Intent(
                                                           Activity,
                                                           typeof(ChatActivity));
                                                       intent.PutExtra("contactID",
                                                                       defaultID);
                                                       StartActivity(intent);
                                                       Activity.Finish();
                                                   }
                                                   else
                                                       Activity.Finish();
                                               }
                                           });
                    });
                }
            });
        }

        /// <summary>
        /// Looks up the contact from the arguments and stores the result in _contact, and a
        /// successful lookup signals contactLoadedWaitHandler. For a channel with a root group, it
        /// checks access: without access the lost-access flow starts, and with access the channel
        /// becomes the root's last active channel. It returns whether the lookup found a contact,
        /// even when access was denied.
        /// </summary>
        bool ContactIsValid()
        {
            var contactID = Arguments.GetString("contactID", string.Empty);
            var contact = Radium.FriendsService.GetContactByID(contactID);
            _contact = contact;
            
            if (_contact != null)
            {
                contactLoadedWaitHandler.Set();
                var channel = _contact as Common.Group;
                if (channel != null && channel.IsChannel)
                {
                    var root = channel.RootGroup;
                    if (root != null)
                    {
                        // Does the user have access to the channel?
                        var hasAccess = channel.CurrentUserHasAccess();
                        if (!hasAccess)
                        {
                            // Null sender and args are passed because the handler uses neither.
                            OnCurrentUserLostAccess(null, null);
                        }
                        else
                            root.LastActiveChannelID = channel.GroupID;
                    }
                }
            }

            return _contact != null;
        }

        void SetupChatForContact()
        {
            // This method changes views, the action bar and adapters, so callers in this class
            // invoke it on the UI thread.
            SubscribeToContact();

            // Only support mentions in group chats for now
            if (_contact is Common.Group && _mentionListView != null && _mentionListView.Adapter == null)
            {
                // The null-adapter check keeps the click handler and adapter from being attached
                // twice when setup runs again from OnResume or a state update.
                _mentionListView.ItemClick += OnClickMentionListItem;

                var adapter = new MentionsListAdapter(base.Activity, _contact as Group, _mentionListView);
                _mentionListView.Adapter = adapter;
                _mentionListView.Visibility = global::Android.Views.ViewStates.Gone;
            }

            // Load group details
            if (_contact is Group)
            {
                var groupContact = _contact as Group;
                // Group details load in the background only when connected. Channels load their
                // root group's details rather than their own.
                Task.Factory.StartNew(() => {
                    // If we're connected, load details from server
                    if (Radium.IsConnected)
                    {
                        Task.Factory.StartNew(() => {
                            if (groupContact.IsChannel)
                                groupContact.RootGroup.LoadDetails(false);
                            else
                                groupContact.LoadDetails(false);
                        });
                    }
                });
            }

            // The action bar shows the contact's display name.
            ActivityAB.SupportActionBar.Title = _contact.DisplayName;

            // The chat adapter is created once per view and reused by later setup calls.
            // OnClickAvatar is passed as its avatar tap handler.
            if (_listView.Adapter == null)
                _listView.Adapter = _adapter = new ChatListAdapter(ActivityAB, _contact, OnClickAvatar);

            // If the first page has not been requested, loading starts. Otherwise the adapter is
            // refreshed from the messages already held, the indicator is hidden and the messages
            // are marked read.
            if (!_contact.InitialMessagesLoaded && !_contact.IsLoadingMoreMessages)
            {
                LoadFreshMessages();
            }
            else
            {
                // update the list
                if (Activity != null && _adapter != null)
                    _adapter.UpdateMessages(Activity, null);
                HideLoadingIndicator();

                if (_contact != null)
                {
                    _contact.MarkAsRead(false, default(DateTime));
                }
            }
        }

        void LoadFreshMessages()
        {
            // Requests the first page on a background task and returns early if a load is already
            // running. The feedback depends on the cache: with no messages the full loading
            // indicator appears, and with some the swipe spinner shows instead.
            Task.Factory.StartNew(() => {
                if (_contact != null && _contact.IsLoadingMoreMessages) return;

                // If messages have not been loaded yet
                if (!_contact.InitialMessagesLoaded)
                {
                    // Show loading indicator
                    if (Activity != null)
                    {
                        if (_contact.MessagesByTimestamp.Count == 0)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                _loadingIndicator.Visibility = ViewStates.Visible;
                            });

                        }
                        else
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                _swipeRefreshLayout.Refreshing = true;
                            });
                        }
                    }
                }

                // Load messages.
                _contact.LoadMoreMessages();
            });
        }

        /// <summary>
        /// Requests the next older page. The lock covers only the check of IsLoadingMoreMessages
        /// and InitialMessagesLoaded, and it is released before loading starts. Nothing happens
        /// before the first page has arrived.
        /// </summary>
        void LoadMoreMessages()
        {
            Task.Factory.StartNew(() => {
                // Don't do multiple pages of load at once.
                lock (loadMoreMessagesLock)
                { 
                    if (_contact.IsLoadingMoreMessages || !_contact.InitialMessagesLoaded) return;
                }
                
                try
                {
                    // Saved before the load so that OnMoreMessagesLoaded can work out how many
                    // messages were added.
                    _previousMessageCount = _contact.MessagesByTimestamp.Count;
                    if (Activity != null)
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            _swipeRefreshLayout.Refreshing = true;
                        });
                    }

                    _contact.LoadMoreMessages();

                    AndroidUtils.Debug("ChatFragment->LoadMoreMessages");
                }
                catch (System.Exception ex)
                {
                    // Exceptions from the load are logged as warnings and not rethrown.
                    MobileLogger.Warn(string.Format("ChatFragment->LoadMoreMessages"), ex);
                }
            });
        }

        void OnMoreMessagesLoaded(object sender, System.EventArgs args)
        {
            AndroidUtils.Debug("ChatFragment->OnMoreMessagesLoaded");

            if (Activity != null)
            {
                // The spinner and indicator are cleared first, whatever the load brought.
                Activity.RunOnUiThread(() =>
                {
                    _swipeRefreshLayout.Refreshing = false;
                    HideLoadingIndicator();
                });

                if (_contact != null)
                {
                    _contact.MarkAsRead(false, default(DateTime));

                    // If 0 message are loaded, chat is loaded too quickly
                    var newMessageCount = _contact.MessagesByTimestamp.Count - _previousMessageCount;
                    _previousMessageCount = _contact.MessagesByTimestamp.Count;

                    // Zero new messages means the history is exhausted. The loading flag is
                    // cleared, scroll paging stops, and after one second the placeholder is shown
                    // if the chat has no messages at all.
                    if (newMessageCount == 0)
                    {
                        _contact.IsLoadingMoreMessages = false;
                        _noMoreMessages = true;

                        AndroidUtils.Debug("ChatFragment->NoMoreMessages");

                        _newMessagesTimer.Start(() =>
                        {
                            if (Activity != null)
                                Activity.RunOnUiThread(ShowPlaceholder);
                        }, 1000);
                    }
                    else
                    {
                        // Otherwise the scroll position is preserved, so the user's view doesn't
                        // jump when older messages are inserted above it.
                        Activity.RunOnUiThread(() =>
                        {
                            // Captures the first visible row, its pixel offset from the top of the
                            // list and its message timestamp before the adapter changes.
                            var firstPosition = _listView.FirstVisiblePosition;
                            var index = firstPosition;
                            var view = _listView.GetChildAt(0);
                            var top = (view == null) ? 0 : view.Top;
                            DateTime topMessageTimestamp = default(DateTime);
                            // If the adapter lookup throws, topMessageTimestamp keeps DateTime's
                            // default value.
                            try
                            {
                                var item = _adapter[firstPosition];
                                topMessageTimestamp = item.Timestamp;
                            }
                            catch
                            {
                            }


                            // UpdateMessages applies its changes later, so repositioning happens
                            // in its completion callback, which first checks that the fragment and
                            // views still exist.
                            _adapter.UpdateMessages(Activity, () =>
                            {
                                // Since the messages will be loaded into the adapter at a later time, we'll use 
                                // this callback to make sure the first index stays in place.
                                if (Activity == null || _contact == null || _listView == null) return;

                                var firstTimestamp = new DateTime();
                                try
                                {
                                    firstTimestamp = _contact.MessagesByTimestamp[firstPosition].Timestamp;
                                    // If the message now at the old row is older than the one
                                    // shown before, the page landed above it, so the row shifts by
                                    // the number added. For example, with row 0 on screen and 20
                                    // older messages loaded, the list returns to row 20 at the
                                    // same pixel offset.
                                    if (firstTimestamp < topMessageTimestamp)
                                    {
                                        index += newMessageCount;
                                    }
                                }
                                catch
                                {
                                }

                                // The loading flag is cleared only after repositioning, so scroll
                                // events during the update don't start another page.
                                _contact.IsLoadingMoreMessages = false;
                                _listView.SetSelectionFromTop(index, top);

                            });
                        });
                    }
                }
            }
        }

        void OnNoMessagesLoaded(object sender, System.EventArgs e)
        {
            // The contact reports nothing to load. Paging stops for good and the placeholder is
            // scheduled, just as OnMoreMessagesLoaded does when no messages were added.
            _noMoreMessages = true;
            if (Activity != null)
            {
                Activity.RunOnUiThread(() =>
                {
                    _swipeRefreshLayout.Refreshing = false;
                    HideLoadingIndicator();
                });
            }

            AndroidUtils.Debug("ChatFragment->NoMoreMessages- MessagesByTimestamp: " + _contact.MessagesByTimestamp.Count + " Adapter: " + _adapter.Count);

            _newMessagesTimer.Start(() =>
            {
                if (Activity != null)
                    Activity.RunOnUiThread(ShowPlaceholder);
            }, 1000);
        }

        void OnListViewScroll(object sender, AbsListView.ScrollEventArgs args)
        {
            // Runs on every scroll event. A background task checks under the lock whether a load
            // may start, then the decision moves to the UI thread.
            Task.Factory.StartNew(() => {
                // Don't do multiple pages of load at once.
                lock (loadMoreMessagesLock)
                { 
                    if (_contact.IsLoadingMoreMessages || !_contact.InitialMessagesLoaded) return;
                }
                if (Activity != null)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        if (_noMoreMessages)
                        {
                            AndroidUtils.Debug("[CHAT-SCROLL] Returning. NoMoreMessages: " + _noMoreMessages, false, AndroidUtils.LogType.Info);
                            return;
                        }

                        // While the last row is off screen, auto-scroll is disabled so arriving
                        // messages don't pull the user away from older ones. Reaching the bottom
                        // turns it back on.
                        _listView.TranscriptMode = _listView.LastVisiblePosition < _listView.Count - 1 ? TranscriptMode.Disabled : TranscriptMode.AlwaysScroll;

                        // Loading starts when the first visible row is within 10% of the list
                        // length, or 10 rows, of the top, whichever is smaller. For example, 50
                        // rows gives 5, 300 rows gives 10, and an empty list gives 0, so nothing
                        // loads.
                        var positionThreshold = System.Math.Min(10, _listView.Count * .1);

                        if (args.FirstVisibleItem < positionThreshold)
                        {
                            _previousMessageCount = _contact.MessagesByTimestamp.Count;
                            //It means there are no messages to load,
                            if (_contact.LatestMessage == null)
                            {
                                // With no latest message the contact's history hasn't started, so
                                // a fresh load is requested rather than an older page.
                                LoadFreshMessages();
                            }
                            else
                            {
                                LoadMoreMessages();
                                AndroidUtils.Debug("ChatFragment->LoadMoreMessages");
                            }

                            AndroidUtils.Debug("[CHAT-SCROLL Loading.");
                        }
                        else
                        {
                            AndroidUtils.Debug("[CHAT-SCROLL] Not Loading. FirstVisibleItem: " + args.FirstVisibleItem + " position: " + positionThreshold);
                        }

                    });
                }
            });
        }

        void ShowPlaceholder()
        {
            // Shows the empty-chat view only when the contact has no latest message, and hides the
            // loading indicator first.
            if (_contact == null) return;

            HideLoadingIndicator();

            if (_contact.LatestMessage == null)
            {
                if (_contact is Friend)
                {
                    var friend = _contact as Friend;

                    _placeholder.Visibility = ViewStates.Visible;

                    // A friend gets their avatar, with a colour placeholder, and a relationship
                    // line built from the result of CommonGames, which is fetched off the UI
                    // thread.
                    PicassoExtensions.RoundedFit(_avatar, friend.AvatarUrl, Resource.Color.avatar_placeholder);

                    Task.Factory.StartNew(() => {
                        var commonGames = friend.CommonGames();
                        if (Activity != null)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                // GetRelationship's text is rendered with Html.FromHtml, so markup
                                // in it is formatted, not shown literally.
                                _relationship.TextFormatted = global::Android.Text.Html.FromHtml(CommonGamesHelper.GetRelationship(Activity, commonGames, true));
                            });
                        }
                    });
                }
                else if (_contact is Group)
                {
                    var group = _contact as Group;
                    _placeholder.Visibility = ViewStates.Visible;

                    // A group gets its avatar, with the group placeholder drawable while it loads.
                    PicassoExtensions.RoundedFit(_avatar, group.AvatarUrl, Resource.Drawable.placeholder_groupavatar);
                }
            }
        }

        void HidePlaceholder()
        {
            // Both hide helpers change visibility only when it is currently Visible, so repeated
            // calls have no further effect.
            if (_placeholder.Visibility == ViewStates.Visible)
            {
                _placeholder.Visibility = ViewStates.Gone;
            }
        }

        void HideLoadingIndicator()
        {
            if (_loadingIndicator.Visibility == ViewStates.Visible)
            {
                _loadingIndicator.Visibility = ViewStates.Gone;
            }
        }

        string GetReplacedMentionText(string message)
        {
            try
            {
                // Rewrites @mentions in the outgoing text using the members picked from the
                // mention list. If that throws, the error is logged and the original text is sent
                // unchanged.
                return InstantMessage.ReplaceOutgoingMessageForMentionedUsers(message, _groupMembers);
            }
            catch (System.Exception ex)
            {
                MobileLogger.Warn("ChatFragment->GetReplacedMentionText() failed with an error.", ex);
            }

            return message;

        }

        public void OnClickSendMessage(object sender, System.EventArgs e)
        {
            // Empty input sends nothing. The text box is cleared on the UI thread before the send,
            // and the send and adapter refresh follow on a background task.
            if (_message == null || string.IsNullOrEmpty(_message.Text))
                return;

            var messageText = _message.Text;

            // replace all of our mentions
            messageText = GetReplacedMentionText(messageText);

            _message.Text = string.Empty;

            Task.Factory.StartNew(() => {
                AndroidUtils.Debug("ChatFragment => OnClickSendMessage");

                if (_contact != null)
                {
                    _contact.SendMessage(messageText);

                    AndroidUtils.Debug("ChatFragment => OnClickSendMessage - Adapter updated");

                    if (Activity != null && _adapter != null)
                        Activity.RunOnUiThread(() => _adapter.UpdateMessages(Activity, null));
                }
            });
        }

        public override void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo)
        {
            base.OnCreateContextMenu(menu, v, menuInfo);

            // Uses the sender recorded by OnClickAvatar. Friends get the friends menu, and anyone
            // else gets the non-friend menu only in group chats. In a one-to-one chat with a
            // non-friend, no items are added.
            var friend = Radium.FriendsService.GetFriendByID(_clickedSenderID);

            if (friend != null)
            {
                Activity.MenuInflater.Inflate(Resource.Menu.ProfileLongPressForFriends, menu);
            }
            else if (_contact is Group)
            {
                Activity.MenuInflater.Inflate(Resource.Menu.ProfileLongPressForNonFriends, menu);
            }
        }

        public override bool OnContextItemSelected(IMenuItem item)
        {
            // Returns true for every item, including ones it doesn't handle.
            switch (item.ItemId)
            {
                case Resource.Id.viewProfile:

                    var intent = new Intent(Activity, typeof(ProfileActivity));
                    intent.PutExtra("userID", _clickedSenderID);
                    Activity.StartActivity(intent);
                    return true;

                case Resource.Id.reportUser:


                    // The tapped message is passed to the report dialog, along with the
                    // surrounding block of messages from one sender serialised as JSON.
                    var messages = _contact.MessagesByTimestamp;
                    var lastMessage = messages[_clickedPosition] as InstantMessage;

                    var json = GetJsonForReportedMessages(messages);

                    var dialog = ReportUserDialogFragment.NewInstance(lastMessage, json);
                    dialog.Show(FragmentManager, "report");

                    return true;
            }

            return true;
        }

        string GetJsonForReportedMessages(List<TimelineEvent> messages)
        {
            var messageBlocks = GetMessageBlocks(messages, _clickedPosition);

            var json = JsonConvert.SerializeObject(messageBlocks);
            return json;
        }

        /// <summary>
        /// Finds the run of messages around position that share one sender, and returns null if the
        /// item at position is not an InstantMessage. The sender for each scan comes from the first
        /// neighbouring instant message, not from the tapped one. System messages are stepped over,
        /// and a null entry or either end of the list also stops a scan. The range is then cut out
        /// and cast, and a failed cast returns an empty list.
        /// </summary>
        List<InstantMessage> GetMessageBlocks(List<TimelineEvent> messages, int position)
        {
            var message = messages[position] as InstantMessage;

            if (message == null) return null;

            // Roll back to find start
            var startPosition = position - 1;
            var senderID = 0;
            while (true)
            {
                // Reaching index 0 ends the backward scan there. For example, tapping row 3 when
                // rows 0 to 2 share one sender moves the start from 2 to 1 (fixing the sender),
                // then to 0, then stops.
                if (startPosition <= 0)
                {
                    startPosition = 0;
                    break;
                }

                var olderMessage = messages[startPosition];

                // A null entry ends the block just after it.
                if (olderMessage == null)
                {
                    startPosition++;
                    break;
                }
                else if (olderMessage is SystemMessage)
                {
                    // System messages are stepped over without changing the sender being matched.
                    startPosition--;
                    continue;
                }
                else if (olderMessage is InstantMessage)
                {
                    var olderInstantMessage = olderMessage as InstantMessage;

                    // The first instant message met fixes the sender that the rest of this scan
                    // compares against.
                    if (senderID == 0)
                    {
                        startPosition--;
                        senderID = olderInstantMessage.SenderID;
                        continue;
                    }

                    if (senderID == olderInstantMessage.SenderID)
                    {
                        startPosition--;
                    }
                    else
                    {
                        // A different sender ends the block, so the start steps forward to the
                        // last entry that was accepted.
                        startPosition++;
                        break;
                    }
                }
            }

            // The forward scan mirrors the backward one, with its own sender taken from the first
            // instant message after the tapped row.
            var endPosition = position + 1;
            senderID = 0;
            while (true)
            {
                if (endPosition > messages.Count - 1)
                {
                    // Running past the end steps back to the last valid index.
                    endPosition--;
                    break;
                }

                var olderMessage = messages[endPosition];

                if (olderMessage == null)
                {
                    endPosition--;
                    break;
                }
                if (olderMessage is SystemMessage)
                {
                    endPosition++;
                    continue;
                }
                else if (olderMessage is InstantMessage)
                {
                    var olderInstantMessage = olderMessage as InstantMessage;

                    if (senderID == 0)
                    {
                        endPosition++;
                        senderID = olderInstantMessage.SenderID;
                        continue;
                    }

                    if (senderID == olderInstantMessage.SenderID)
                    {
                        endPosition++;
                    }
                    else
                    {
                        endPosition--;
                        break;
                    }
                }


            }

            List<TimelineEvent> reportedMessages = new List<TimelineEvent>();
            try
            {
                // GetRange takes a start and a count, hence end minus start plus one; for rows 2
                // to 5 that is 4 items. Cast throws if any entry in the range is not an
                // InstantMessage, which ends in the catch below.
                reportedMessages = messages.GetRange(startPosition, endPosition - startPosition + 1);
                return reportedMessages.Cast<InstantMessage>().ToList();
            }
            catch (System.Exception ex)
            {
                var count = (reportedMessages == null) ? "NULL" : reportedMessages.Count.ToString();
                AndroidUtils.Debug(string.Format("Failed to cast range of messages({0} messages)", count), true, AndroidUtils.LogType.Info);
                AndroidUtils.Debug(ex.ToString(), true, AndroidUtils.LogType.Info);
                return new List<InstantMessage>();
            }

        }

        void OnClickAvatar(object sender, System.EventArgs args)
        {
            AndroidUtils.Debug("ChatFragment => OnClickAvatar()");

            // Avatar views carry an int array Tag holding the sender ID and then the list
            // position.
            var avatar = (View)sender;

            _clickedSenderID = ((int[])avatar.Tag)[0];
            _clickedPosition = ((int[])avatar.Tag)[1];

            // The avatar is registered just long enough to open its context menu, then
            // unregistered.
            RegisterForContextMenu(avatar);
            avatar.ShowContextMenu();
            UnregisterForContextMenu(avatar);
        }

        void OnMessageFocusChange(object sender, View.FocusChangeEventArgs args)
        {
            // Focusing the input hides the empty-chat placeholder. Losing focus shows it again,
            // but ShowPlaceholder does so only when the chat has no messages.
            if (args.HasFocus)
            {
                HidePlaceholder();
            }
            else
            {
                ShowPlaceholder();
            }
        }

        /* Mentions */

        /// <summary>
        /// Checks if there is a valid mention in the message EditText. 
        /// </summary>
        void OnMessageTextChange(object sender, TextChangedEventArgs args)
        {
            // Does nothing when the Mentions feature is off in the current configuration.
            if (!ConfigurationManager.CurrentConfiguration.IsFeatureEnabled(ConfigurationManager.Features.Mentions))
                return;

            // test with .NET Regexs if that string ends in the form of @username
            var message = _message.Text.Substring(0, _message.SelectionStart);

            // Only text before the cursor is tested, so suggestions follow the word being typed.
            // The mentions adapter exists only for group chats, because SetupChatForContact
            // creates it only for them.
            var mentionsAdapter = _mentionListView.Adapter as MentionsListAdapter;

            // only supported for group messages
            if (mentionsAdapter == null) return;

            var match = CheckMentionRegex.Match(message);

            if (match.Success)
            {
                if (string.IsNullOrEmpty(args.Text.ToString()))
                    _mentionListView.Visibility = ViewStates.Gone;
                else
                {
                    // Group 1 holds what was typed after @ and may be empty. For "hey @ab", the
                    // list is filtered on "ab" and shown.
                    var filterString = match.Groups.Count > 1 ? match.Groups[1].Value : "";
                    mentionsAdapter.Filter(filterString);
                    _mentionListView.Visibility = ViewStates.Visible;
                }
            }
            else
            {
                // With no mention at the cursor, the suggestion list is hidden.
                _mentionListView.Visibility = ViewStates.Gone;
            }
        }

        void OnClickMentionListItem(object sndr, AdapterView.ItemClickEventArgs e)
        {
            var mentionsAdapter = _mentionListView.Adapter as MentionsListAdapter;

            if (mentionsAdapter != null)
            {
                // Replaces the partial @name before the cursor with the member's full display
                // name, keeps the text after the cursor, and records the member for the outgoing
                // rewrite.
                var member = mentionsAdapter.GetMember(e.Position);
                if (member != null)
                {
                    // Update the edit text
                    var preText = _message.Text.Substring(0, _message.SelectionStart);
                    var postText = _message.Text.Substring(_message.SelectionStart);

                    var replacement = "@" + member.DisplayName;
                    // The regex is anchored to the end of the text before the cursor, so only the
                    // mention being typed is replaced. For example, "hi @ab" with a member named
                    // "abc" becomes "hi @abc".
                    preText = CheckMentionRegex.Replace(preText, replacement);

                    // Adds a separating space unless the following text already starts with one.
                    postText = postText.StartsWith(" ") ? postText : " " + postText;

                    var resultText = preText + postText;

                    _message.Text = resultText;
                    // Puts the cursor just after that space, at the length of the text before the
                    // cursor plus one.
                    _message.SetSelection(preText.Length + 1);

                    // Store the mention
                    _groupMembers[member] = member.UserID;
                }
            }
        }

        /* Mentions End */

        /* Image Uploading */

        void OnClickUploadAttachment(object sender, EventArgs e)
        {
            // Camera captures are written to a folder under external storage. Mkdir creates it if
            // missing and does nothing when it already exists.
            var directory = new File(global::Android.OS.Environment.ExternalStorageDirectory
                                     + File.Separator + "amfb" + File.Separator);
            if (directory != null)
            {
                directory.Mkdir();
            }

            // Using the current tick count gives each capture its own file name.
            var fileName = "img_" + DateTime.Now.Ticks + ".jpg";
            var photoFile = new File(directory, fileName);
            _outputFileUri = global::Android.Net.Uri.FromFile(photoFile);

            var cameraIntents = new List<Intent>();
            // On API 17 and later any camera counts, including external ones; earlier versions
            // check only FeatureCamera.
            var hasCamera = Activity.PackageManager.HasSystemFeature((int)global::Android.OS.Build.VERSION.SdkInt >= 17 ? PackageManager.FeatureCameraAny : PackageManager.FeatureCamera);
            if (hasCamera)
            {
                var captureIntent = new Intent(MediaStore.ActionImageCapture);
                var packageManager = Activity.PackageManager;
                // One capture intent is built per installed camera app, each aimed at the same
                // output URI, so the chooser can list them next to the gallery.
                var listCam = packageManager.QueryIntentActivities(captureIntent, 0).ToList();
                foreach (var res in listCam)
                {
                    var camPackageName = res.ActivityInfo.PackageName;
                    var intent = new Intent(captureIntent);
                    intent.SetComponent(new ComponentName(res.ActivityInfo.PackageName, res.ActivityInfo.Name));
                    intent.SetPackage(camPackageName);
                    intent.PutExtra(MediaStore.ExtraOutput, _outputFileUri);
                    cameraIntents.Add(intent);
                }
            }

            var galleryIntent = new Intent();
            galleryIntent.SetType("image/*");
            galleryIntent.SetAction(Intent.ActionGetContent);

            // The chooser's main target is the image picker, and the camera intents are added as
            // extra initial entries.
            var chooserIntent = Intent.CreateChooser(galleryIntent, Activity.Resources.GetString(Resource.String.upload_image));
            chooserIntent.PutExtra(Intent.ExtraInitialIntents, cameraIntents.ToArray());

            StartActivityForResult(chooserIntent, _imageRequestCode);
        }

        public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                // Handles only this fragment's image request, and only when the user completed it.
                if ((requestCode == _imageRequestCode) && (resultCode == Result.Ok))
                {
                    Bitmap bitmap = null;

                    // A result without a data URI is treated as a camera capture, because the
                    // camera was told to write to _outputFileUri. A result whose action is the
                    // capture action is treated the same way.
                    var isCamera = data == null || data.Data == null
                                    ? true
                                    : data.Action != null && data.Action.Equals(MediaStore.ActionImageCapture);

                    var opt = new BitmapFactory.Options();
                    // InSampleSize 8 decodes at one eighth of the width and height, so a 4000×3000
                    // photo loads as 500×375. Only the camera path uses these options.
                    opt.InSampleSize = 8;
                    if (isCamera)
                    {
                        var selectedImage = _outputFileUri;
                        bitmap = BitmapFactory.DecodeFile(selectedImage.Path, opt);
                    }
                    else
                    {
                        var selectedImage = data == null ? null : data.Data;
                        try
                        {
                            // Gallery images are loaded through the content resolver, and a
                            // failure is logged and leaves bitmap null.
                            bitmap = MediaStore.Images.Media.GetBitmap(Activity.ContentResolver, selectedImage);
                        }
                        catch (System.Exception ex)
                        {
                            MobileLogger.Warn("ChatFragment->OnActivityResult() failed to create a bitmap from an image URI", ex);
                        }
                    }

                    // If no bitmap could be decoded, no dialog appears.
                    if (bitmap != null)
                    {
                        ShowUploadImageDialog(bitmap);
                    }
                }
            }
            catch (System.Exception ex)
            {
                MobileLogger.Warn("ChatFragment->OnActivityResult()", ex);
            }
        }

        // Let users see image before uploading
        void ShowUploadImageDialog(Bitmap bmp)
        {
            // Shows the chosen image before upload in a title-less dialog. The preview is square:
            // its width is the screen width minus twice AndroidUtils.GetPixelsFromDP(24), and its
            // height equals the width.
            Dialog settingsDialog = new Dialog(Activity);
            settingsDialog.Window.RequestFeature(WindowFeatures.NoTitle);
            DisplayMetrics metrics = Activity.Resources.DisplayMetrics;

            View upload_image_dialog = Activity.LayoutInflater.Inflate(Resource.Layout.UploadImageDialog, null);
            ImageView imageView = upload_image_dialog.FindViewById<ImageView>(Resource.Id.FullResolutionImage);
            ViewGroup.LayoutParams imageViewParams = imageView.LayoutParameters;
            imageViewParams.Width = metrics.WidthPixels - 2 * AndroidUtils.GetPixelsFromDP(24);
            imageViewParams.Height = imageViewParams.Width;
            imageView.LayoutParameters = imageViewParams;
            imageView.SetScaleType(ImageView.ScaleType.CenterCrop);
            imageView.SetImageBitmap(bmp);

            Button button_ok = upload_image_dialog.FindViewById<Button>(Resource.Id.Button_OK);
            // OK dismisses the dialog before handing the bitmap to the adapter; Cancel only
            // dismisses it.
            button_ok.Click += (sender, e) =>
            {
                settingsDialog.Dismiss();
                UploadImage(bmp);
            };
            Button button_cancel = upload_image_dialog.FindViewById<Button>(Resource.Id.Button_Cancel);
            button_cancel.Click += (sender, e) =>
            {
                settingsDialog.Dismiss();
            };

            settingsDialog.SetContentView(upload_image_dialog);
            settingsDialog.Show();
        }

        void UploadImage(Bitmap bmp)
        {
            // The chat adapter performs the upload; without an adapter, the image is not uploaded.
            if (_adapter != null)
            {
                _adapter.UploadImage(bmp);
            }
        }

        /* Image Uploading end */
    }
}
