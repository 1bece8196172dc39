/*
 * Supplies a grid with every avatar in the avatar database, flattened from its groups into one
 * list. Each cell is a recycled image view bound to one avatar. Call Update after the database
 * changes so the list is rebuilt and the grid redrawn.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Common;
using Dalvoza.Android.Extensions;
using JavaObject = Java.Lang.Object;

namespace Dalvoza.Android.Adapters
{
    /// <summary>
    /// Grid adapter for the avatar grid.
    /// </summary>
    internal class AvatarGridAdapter : BaseAdapter<Avatar>
    {
        private readonly Activity _context;
        private readonly List<Avatar> _avatars;

        public AvatarGridAdapter(Activity context)
        {
            _context = context;

            _avatars = new List<Avatar>();

            LoadAvatars();


        }

        /// <summary>
        /// Copies each group's avatars, in group order, into one list. If the database returns
        /// null, the list keeps its previous contents instead of being emptied.
        /// </summary>
        private void LoadAvatars()
        {
            List<AvatarGroups> allAvatartGroups = AvatarDatabase.Instance.AllAvatars;
            if (allAvatartGroups != null)
            {
                _avatars.Clear();
                foreach (var avatarGroup in allAvatartGroups)
                {
                    _avatars.AddRange(avatarGroup.Avatars);
                }
            }
        }

        public void Update()
        {
            LoadAvatars();
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Ids are just positions, so they shift whenever Update changes the list.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count => _avatars == null ? 0 : _avatars.Count;

        public override Avatar this[int position] => _avatars[position];

        /// <summary>
        /// A recycled view already carries its holder in Tag, so inflation and holder creation
        /// happen once per cell view.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder = null;

            var view = convertView;
            if (view == null)
            {
                view = _context.LayoutInflater.Inflate(Resource.Layout.row_avatar_grid, parent, false);
                holder = new ViewHolder(view);
                view.Tag = holder;
            }
            else
            {
                holder = view.Tag as ViewHolder;
            }

            holder.Bind(_avatars[position]);

            return view;
        }

        private class ViewHolder : JavaObject
        {
            private ImageView Avatar { get; set; }

            public ViewHolder(View view)
            {
                // The inflated row's root is itself the image, so the row layout's root must be an
                // ImageView or this cast throws.
                Avatar = (ImageView)view;
            }

            public void Bind(Avatar avatar)
            {
                Avatar.RoundedFit(avatar.FullUrl, Resource.Drawable.avatar_back_small);
            }
        }
    }
}
