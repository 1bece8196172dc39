/*
 * Backs the friend suggestion list, reading FriendSuggestionsByAlpha from the friends service at
 * construction and on each Resume. Between Resume and Pause it listens for Radium state updates
 * and reloads on the UI thread when suggestions change. Each row's ViewHolder binds one suggestion
 * and handles its two buttons: decline calls the service on a worker thread and alerts on failure,
 * while add opens a RequestFriendshipDialogFragment.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Common;
using Dratavo.ServiceClients.Contracts;
using Dalvoza.Android.Extensions;
using Dalvoza.Android.Fragments;

namespace Dalvoza.Android.Adapters
{
    public class FriendSuggestionsListAdapter : BaseAdapter<FriendSuggestion>
    {
        private readonly AppCompatActivity _context;
        private List<FriendSuggestion> _suggestions;

        public FriendSuggestionsListAdapter(AppCompatActivity context)
        {
            _context = context;
            // Loads immediately so the list has content before Resume is first called.
            UpdateSuggestions();
        }

        /// <summary>
        /// Resume and Pause are meant to be called in pairs, so the StateUpdated event holds one
        /// subscription to this adapter at a time.
        /// </summary>
        public void Resume()
        {
            Radium.StateUpdated += OnRadiumStateUpdated;
            UpdateSuggestions();
        }

        public void Pause()
        {
            Radium.StateUpdated -= OnRadiumStateUpdated;
        }

        private void OnRadiumStateUpdated(Object sender, Radium.StateUpdatedEventArgs args)
        {
            // Other state changes are ignored. The reload is marshalled to the UI thread because
            // NotifyDataSetChanged must run there.
            if (args.State == Radium.States.FriendSuggestionsUpdated)
            {
                if (_context != null)
                {
                    _context.RunOnUiThread(UpdateSuggestions);
                }
            }
        }

        private void UpdateSuggestions()
        {
            // Takes the service's list reference as it is; Count treats a null list as empty.
            _suggestions = Radium.FriendsService.FriendSuggestionsByAlpha;
            NotifyDataSetChanged();
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get { return _suggestions == null ? 0 : _suggestions.Count; }
        }

        public override FriendSuggestion this[int position]
        {
            get { return _suggestions[position]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;
            var view = convertView;

            if (view == null)
            {
                view = _context.LayoutInflater.Inflate(Resource.Layout.FriendSuggestionsListRow, parent, false);
                holder = new ViewHolder(_context, view);
                view.Tag = holder;
            }
            else
            {
                holder = (ViewHolder)(view.Tag as ViewHolder);
            }

            // The suggestion is rebound on every call, so recycled rows show the content for the
            // current position.
            var suggestion = _suggestions[position];
            holder.Bind(suggestion);

            return view;
        }

        private class ViewHolder : Java.Lang.Object
        {
            private readonly AppCompatActivity _context;
            private FriendSuggestion _friendSuggestion;

            /// <summary>
            /// Looks up the row's child views once per inflated row.
            /// </summary>
            public ViewHolder(AppCompatActivity context, View view)
            {
                _context = context;
                Avatar = view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.avatar);
                UserName = view.FindViewById<TextView>(Resource.Id.row_text);
                MutualFriends = view.FindViewById<TextView>(Resource.Id.row_sub_text);
                Cancel = view.FindViewById<ImageButton>(Resource.Id.button_do_not_accept);
                // The buttons are made non-focusable so they do not take focus from the list row,
                // while staying clickable.
                Cancel.Focusable = false;
                Cancel.FocusableInTouchMode = false;
                Cancel.Clickable = true;
                Add = view.FindViewById<ImageButton>(Resource.Id.add);
                Add.Focusable = false;
                Add.FocusableInTouchMode = false;
                Add.Clickable = true;
            }

            private FFImageLoading.Views.ImageViewAsync Avatar { get; set; }
            private TextView UserName { get; set; }
            private TextView MutualFriends { get; set; }
            private ImageButton Cancel { get; set; }
            private ImageButton Add { get; set; }

            /// <summary>
            /// Remembers the suggestion so OnClick acts on whatever row content is currently bound.
            /// </summary>
            public void Bind(FriendSuggestion friendSuggestion)
            {
                _friendSuggestion = friendSuggestion;

                UserName.Text = friendSuggestion.Username;
                MutualFriends.Text = StringsUtils.GetMutualFriendsCountString(friendSuggestion.FriendCount);
                
                Avatar.LoadImageAsync(friendSuggestion.AvatarUrl, Resource.Drawable.AvatarLOL, PicassoExtensions.CircleTransformation);

                // Removing before adding keeps one OnClick subscription per button when a recycled
                // holder is bound again; removing a handler that is not attached does nothing.
                if (_friendSuggestion != null)
                {
                    Cancel.Click -= OnClick;
                    Add.Click -= OnClick;
                }

                Cancel.Click += OnClick;
                Add.Click += OnClick;
            }

            private void OnClick(Object sender, EventArgs args)
            {
                // Both buttons share one handler, and the sender's resource Id tells them apart.
                switch (((View)sender).Id)
                {
                    case Resource.Id.button_do_not_accept:
                        // DeclineFriendship runs on a worker thread and returns a success flag;
                        // the alert is posted back to the UI thread only on failure.
                        System.Threading.Tasks.Task.Factory.StartNew(() =>
                        {
                            var success = _friendSuggestion.DeclineFriendship();
                            if (!success && _context != null && _context != null)
                            {
                                _context.RunOnUiThread(() =>
                                {
                                    AndroidUtils.Alert(_context, Resource.String.errorAlertSimpleTitle, Resource.String.errorAlertSimpleMessage, null);
                                });
                            }
                        });
                        break;

                    case Resource.Id.add:
                        RequestFriendshipDialogFragment.NewInstance(_friendSuggestion, false).Show(_context.SupportFragmentManager, "request");
                        break;
                }
            }
        }
    }
}
