/*
 * Suggests mention targets: Filter rebuilds the list from the group's members and scrolls the list
 * view back to the top, and each row shows the member's display name with an "@" before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Common;

namespace Dalvoza.Android.Adapters
{
    /// <summary>The members of a group chat whose names start with what follows an "@" being typed.</summary>
    public class MentionsListAdapter : BaseAdapter<GroupMember>
    {
        readonly Activity _context;
        readonly Group _group;
        readonly ListView _listView;
        List<GroupMember> _members = new List<GroupMember>();

        public MentionsListAdapter(Activity context, Group group, ListView listView)
        {
            _context = context;
            _group = group;
            _listView = listView;
        }

        public void Filter(string filter)
        {
            // Leaves out the signed-in user and keeps members whose display name or username
            // starts with the filter, ignoring case: "jo" keeps both "John" and a username
            // "jordan2"; an empty filter keeps everyone else.
            _members = _group.MembersByAccessWithUsername
                .Where(m => m.UserID != Radium.FriendsService.CurrentUser?.UserID)
                .Where(m => m.DisplayName.StartsWith(filter, StringComparison.OrdinalIgnoreCase) || m.Username.StartsWith(filter, StringComparison.OrdinalIgnoreCase))
                .ToList();
            NotifyDataSetChanged();
            // Puts the first match at the top after each new filter.
            _listView.SetSelectionFromTop(0, 0);
        }

        public GroupMember GetMember(int position)
        {
            // Unlike the indexer, an out-of-range position gives null instead of throwing.
            return position >= 0 && position < _members.Count ? _members[position] : null;
        }

        public override GroupMember this[int position] => _members[position];

        public override int Count => _members.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = (TextView)(convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.SpinnerItem, parent, false));
            view.Text = "@" + _members[position].DisplayName;
            return view;
        }
    }
}
