/*
 * Feeds a ListView with one conversation's timeline, in the order the contact's
 * MessagesByTimestamp gives. While resumed, it rereads the list whenever the contact reports a
 * MessagesByTimestamp change. Rows redraw when any message that has been shown reports
 * HasProcessedMessage. Instant messages get a sender name, an avatar, text with emoticons and one
 * image per addition; other events show only system text and time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Common;
using Dalvoza.Android.Extensions;

namespace Dalvoza.Android.Adapters
{
    /// <summary>
    /// The messages of one conversation, oldest first: sender, text with its emoticons, embedded images
    /// and link previews, and time, or the text of a system message. A tap on an avatar goes to
    /// onClickAvatar with the view's tag set to { sender id, position }.
    /// </summary>
    public class ChatListAdapter : BaseAdapter<TimelineEvent>
    {
        readonly AppCompatActivity _activity;
        readonly Contact _contact;
        readonly EventHandler _onClickAvatar;
        List<TimelineEvent> _messages;

        public ChatListAdapter(AppCompatActivity activity, Contact contact, EventHandler onClickAvatar)
        {
            _activity = activity;
            _contact = contact;
            _onClickAvatar = onClickAvatar;
            // The first list is taken directly here; later swaps go through UpdateMessages so they
            // happen on the UI thread.
            _messages = contact.MessagesByTimestamp;
        }

        /// <summary>Takes the conversation's current messages on the UI thread, then runs done.</summary>
        public void UpdateMessages(Activity activity, Action done)
        {
            activity.RunOnUiThread(() =>
            {
                // The list swap and the notification run together on the UI thread, so the
                // ListView never sees a new Count without being told.
                _messages = _contact.MessagesByTimestamp;
                NotifyDataSetChanged();
                done?.Invoke();
            });
        }

        /// <summary>
        /// Must be paired with Pause; until Pause runs, the contact's event keeps a reference to
        /// this adapter.
        /// </summary>
        public void Resume()
        {
            _contact.PropertyChanged += OnContactPropertyChanged;
        }

        public void Pause()
        {
            _contact.PropertyChanged -= OnContactPropertyChanged;
        }

        void OnContactPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == "MessagesByTimestamp")
                UpdateMessages(_activity, null);
        }

        /// <summary>
        /// GetView attaches this handler to every message it binds, so any displayed message
        /// triggers a full redraw when its processing finishes.
        /// </summary>
        void OnMessagePropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == "HasProcessedMessage")
                _activity.RunOnUiThread(NotifyDataSetChanged);
        }

        /// <summary>Uploads the picture as a JPEG and sends its link to the conversation.</summary>
        public void UploadImage(Bitmap bitmap)
        {
            Task.Factory.StartNew(() =>
            {
                using (var stream = new MemoryStream())
                {
                    bitmap.Compress(Bitmap.CompressFormat.Jpeg, 90, stream);
                    ImageUploadResponse response;
                    // A failed upload or a failed SendUpload shows the same generic error;
                    // response is read only after the upload reports success.
                    if (!ImageUploadManager.UploadImage(new ImageUploadRequest { Data = stream.ToArray() }, out response) || !Radium.FriendsService.SendUpload(_contact.ID, response.ID, response.Url))
                        _activity.RunOnUiThread(() => AndroidUtils.Alert(_activity, Resource.String.errorAlertSimpleTitle, Resource.String.errorAlertSimpleMessage));
                }
            });
        }

        public override TimelineEvent this[int position] => _messages[position];

        public override int Count => _messages.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            if (view == null)
            {
                view = _activity.LayoutInflater.Inflate(Resource.Layout.ChatListRow, parent, false);
                // The avatar click handler is attached only when a row is first inflated, so a
                // recycled row keeps a single subscription.
                view.FindViewById(Resource.Id.avatar).Click += _onClickAvatar;
            }

            var avatar = view.FindViewById<ImageView>(Resource.Id.avatar);
            var name = view.FindViewById<TextView>(Resource.Id.username);
            var text = view.FindViewById<TextView>(Resource.Id.message);
            var additions = view.FindViewById<LinearLayout>(Resource.Id.additions);
            // A recycled row still holds the previous message's additions, so they are cleared
            // before the row is refilled.
            additions.RemoveAllViews();
            var item = _messages[position];
            view.FindViewById<TextView>(Resource.Id.SubText).Text = item.Timestamp.ToFriendlyString();

            var message = item as InstantMessage;
            // Rows are reused for both kinds of event, so avatar and name are hidden for
            // non-messages and shown again for messages.
            avatar.Visibility = name.Visibility = message == null ? ViewStates.Gone : ViewStates.Visible;
            if (message == null)
            {
                text.Text = (item as SystemMessage)?.GetFormattedMessage();
                return view;
            }

            var friend = Radium.FriendsService.GetFriendByID(message.SenderID);
            var isMine = message.SenderID == Radium.FriendsService.CurrentUser?.UserID;
            // The name comes from the first available of: the current user's username, the
            // friend's display name, the group member's display name, then the name stored on the
            // message.
            name.Text = isMine ? Radium.FriendsService.CurrentUser.Username : friend?.DisplayName ?? (_contact as Group)?.GetMemberByID(message.SenderID)?.DisplayName ?? message.SenderName;
            // A deleted message shows the fixed deleted text; otherwise the token-appended text is
            // used when it is non-empty, else the raw message.
            text.TextFormatted = EmotiUtils.Emotify(_activity, message.IsDeleted ? _activity.GetString(Resource.String.deletedMessage) : string.IsNullOrEmpty(message.MessageTextByAppendingTokens) ? message.Message : message.MessageTextByAppendingTokens, text.TextSize);
            foreach (var addition in message.SortedAdditions.Values.ToList())
            {
                var graph = (addition as OpenGraphMessageAddition)?.GraphObject;
                if (graph != null)
                    additions.AddView(new TextView(_activity) { Text = graph.Title });
                var image = new ImageView(_activity);
                image.Fit(graph != null ? graph.ImageUrls.FirstOrDefault() : addition is YoutubeMessageAddition ? "https://img.youtube.com/vi/" + addition.Data + "/0.jpg" : addition is ImgurMessageAddition ? addition.Data : addition.Url);
                additions.AddView(image);
            }
            // Removing the handler before adding it keeps exactly one subscription per message,
            // however often the message is rebound.
            message.PropertyChanged -= OnMessagePropertyChanged;
            message.PropertyChanged += OnMessagePropertyChanged;
            avatar.CircleFit(isMine ? Radium.FriendsService.CurrentUser.AvatarUrl : friend?.AvatarUrl, Resource.Drawable.ic_avatar_20dp_placeholder);
            // The tag is an object array of sender ID and row position, which onClickAvatar can
            // read back from the clicked view.
            avatar.Tag = new[] { message.SenderID, position };

            return view;
        }
    }
}
