/*
 * Lists friends with favourites first, each part sorted by AlphaSortValue. This override never
 * reads the filter, so Filter and RemoveFilter still refresh but yield the same list.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Common;

namespace Dalvoza.Android.Adapters
{
    /// <summary>The friends tab: confirmed friends, favourites first, then by name.</summary>
    public class FriendsListAdapter : ContactsListAdapter
    {
        public FriendsListAdapter(Activity context) : base(context)
        {
        }

        protected override List<Contact> GetContacts()
        {
            return Radium.FriendsService.Friends.OrderByDescending(f => f.IsFavorite).ThenBy(f => f.AlphaSortValue).ToList<Contact>();
        }
    }
}
