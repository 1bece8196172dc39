/*
 * Fills the reused views of a contact list row from a contact, branching on whether it is a Friend
 * or a Group: the status line and game icon, the border around the avatar, and the small status
 * icon. Each branch sets or clears every view it owns, because list rows are recycled and would
 * otherwise keep the image, visibility or background left by the last contact shown in them. All
 * members are static; the constructor does nothing.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Common;
using Dratavo.ServiceClients.Contracts;
using FFImageLoading;
using FFImageLoading.Transformations;
using FFImageLoading.Views;
using Android.Graphics;
using Dalvoza.Android.Extensions;

namespace Dalvoza.Android.Adapters
{
    /// <summary>
    /// Helper class to abstract out the formatting necessary on contact lists.
    /// </summary>
    public class ContactsListAdapterHelper
    {
        public ContactsListAdapterHelper()
        {

        }

        /// <summary>
        /// Set the formatted status text for the contact's status.
        /// </summary>
        /// <param name="status">The Android view to set the status on.</param>
        /// <param name="gameIcon">The Android view to set the game icon on.</param>
        /// <param name="contact">The Contact to display.</param>
        public static void SetStatus(TextView status, ImageView gameIcon, Contact contact)
        {
            // Friends show what they are doing; any other contact is treated as a group and shows
            // its member count.
            if (contact is Friend)
            {
                var friend = contact as Friend;

                //If the friend is playing a game, display the game and icon.
                if (friend.GameID > 0)
                {
                    // A positive GameID outranks connection status: the row shows the playing text
                    // with the game name and loads the game's icon.
                    status.Text = string.Format(Application.Context.GetString(Resource.String.contact_list_status_playing_specified_game), friend.GameName);
                    gameIcon.Visibility = ViewStates.Visible;
                    gameIcon.Fit(friend.GameIconUrl);
                }
                else
                {
                    //If they friend is online, away, or busy - display the status message. Otherwise display an offline message.
                    switch (friend.ConnectionStatus)
                    {
                        // Online, away and do-not-disturb show the friend's own status display
                        // text; every other status falls to the offline text, which formats the
                        // time since the status timestamp in the past tense.
                        case UserConnectionStatus.Online:
                        case UserConnectionStatus.Away:
                        case UserConnectionStatus.DoNotDisturb:
                            status.Text = friend.ConnectionStatusDisplay;
                            break;
                        default:
                            status.Text = string.Format(Application.Context.GetString(Resource.String.contact_list_status_offline_format), friend.StatusTimestamp.ServerTimeSince().ToFriendlyString(TimeTense.Past));
                            break;
                    }

                    //reset the reused gameIcon view
                    gameIcon.SetImageResource(0);
                    // Clearing both the resource and the drawable, then hiding the view, removes a
                    // game icon left over from a friend who was playing.
                    gameIcon.SetImageDrawable(null);
                    gameIcon.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                var group = contact as Group;
                //reset the reused gameIcon view
                gameIcon.SetImageResource(0);
                gameIcon.SetImageDrawable(null);
                gameIcon.Visibility = ViewStates.Gone;
                status.Text = StringsUtils.GetGroupMemberCountString(group.MemberCount);
            }
        }

        /// <summary>
        /// Sets the community border on the ImageView if applicable.
        /// </summary>
        /// <param name="avatar">Avatar.</param>
        /// <param name="contact">Contact.</param>
        public static void SetBorder(ImageViewAsync avatar, Contact contact)
        {
            // The cast runs before the null check, but as yields null for a null contact, so the
            // early return still covers that case.
            var group = contact as Group;
            if (avatar == null || contact == null) return;


            if (group != null)
            {
             
                // Only server groups take a community type from their subtype; other groups become
                // the plain Group type, which hits the default and gets the private color, as does
                // any community type not listed.
                var statusIndicatorType = group.IsServer ? group.SubType.Transform() : StatusIndicatorType.Group;
                Color color = Application.Context.Resources.GetColor(Resource.Color.FriendTypeIndicatorPrivate);
                switch (statusIndicatorType)
                {
                    case StatusIndicatorType.CustomCommunity:
                        color = Application.Context.Resources.GetColor(Resource.Color.FriendTypeIndicatorCustom);
                        break;
                    case StatusIndicatorType.GuildCommunity:
                        color = Application.Context.Resources.GetColor(Resource.Color.FriendTypeIndicatorGuild);
                        break;
                    case StatusIndicatorType.StreamerCommunity:
                        color = Application.Context.Resources.GetColor(Resource.Color.FriendTypeIndicatorStreamer);
                        break;
                    default:
                        color = Application.Context.Resources.GetColor(Resource.Color.FriendTypeIndicatorPrivate);
                        break;
                }
                var gradient = new GradientDrawable();
                // The border is a gradient drawable with only a 10-pixel stroke in the chosen
                // color, set as the avatar's background.
                gradient.SetStroke(10, color);
                avatar.Background = gradient;
            }
            else
            {
                // Friends get no background, which also drops a border a recycled view had from a
                // group.
                avatar.Background = null;
            }

           
        }

        /// <summary>
        /// Sets the status on the given ImageView. Works with both friends and groups.
        /// </summary>
        /// <param name="statusIcon">Status icon.</param>
        /// <param name="statusIconOffline">Status icon offline.</param>
        /// <param name="status">Status.</param>
        /// <param name="contact">Contact.</param>
        public static void SetStatusIcon(LayerDrawable statusIcon, Drawable statusIconOffline, ImageView status, Contact contact)
        {
            // A null argument is replaced by the stock drawable from resources; the replacement is
            // local to this call, so passing the drawables in lets a caller reuse them across
            // rows.
            if (statusIcon == null)
                statusIcon = (LayerDrawable) Application.Context.Resources.GetDrawable(Resource.Drawable.user_status);

            if (statusIconOffline == null)
                statusIconOffline = Application.Context.Resources.GetDrawable(Resource.Drawable.user_status_offline);

            if (contact is Friend)
            {
                status.Visibility = ViewStates.Visible;

                var friend = contact as Friend;

                // The three present statuses reuse the one layered icon with its inner color set
                // from a color resource; anything else, including offline, shows the separate
                // offline drawable.
                switch (friend.ConnectionStatus)
                {
                    case UserConnectionStatus.Online:
                        statusIcon.SetInnerColor(Resource.Color.statusOnlineInner);
                        status.SetImageDrawable(statusIcon);
                        break;
                    case UserConnectionStatus.Away:
                        statusIcon.SetInnerColor(Resource.Color.statusAwayInner);
                        status.SetImageDrawable(statusIcon);
                        break;
                    case UserConnectionStatus.DoNotDisturb:
                        statusIcon.SetInnerColor(Resource.Color.statusBusyInner);
                        status.SetImageDrawable(statusIcon);
                        break;
                    default:
                        status.SetImageDrawable(statusIconOffline);
                        break;
                }
            }
            else if (contact is Group)
            {
                var group = contact as Group;
                // Same type mapping as SetBorder, but choosing an icon resource: community types
                // get their own icon and plain groups, or unlisted types, get the group icon.
                var statusIndicatorType = group.IsServer ? group.SubType.Transform() : StatusIndicatorType.Group;
                var statusIconResource = 0;
                switch (statusIndicatorType)
                {
                    case StatusIndicatorType.CustomCommunity:
                        statusIconResource = Resource.Drawable.group_status_community;
                        break;
                    case StatusIndicatorType.GuildCommunity:
                        statusIconResource = Resource.Drawable.group_status_guild;
                        break;
                    case StatusIndicatorType.StreamerCommunity:
                        statusIconResource = Resource.Drawable.group_status_streamer;
                        break;
                    default:
                        statusIconResource = Resource.Drawable.group_icon;
                        break;
                }
                status.SetImageResource(statusIconResource);
                status.Visibility = ViewStates.Visible;
            }
            else
            {
                //reset the reused status view
                status.SetImageResource(0);
                // Neither friend nor group: the status view is cleared and hidden so a recycled
                // row shows no stale icon.
                status.SetImageDrawable(null);
                status.Visibility = ViewStates.Gone;
            }
        }
    }
}
