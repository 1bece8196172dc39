using System.Collections.Generic;
using Android.App;
using Common;

namespace Dalvoza.Android.Adapters
{
    /// <summary>The groups tab: the user's groups, most recent first.</summary>
    public class GroupsListAdapter : ContactsListAdapter
    {
        public GroupsListAdapter(Activity context) : base(context)
        {
        }

        protected override List<Contact> GetContacts()
        {
            return new List<Contact>(Radium.FriendsService.GroupsByRecency);
        }
    }
}
