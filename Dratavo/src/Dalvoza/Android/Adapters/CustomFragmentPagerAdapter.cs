/*
 * Builds tabbed pages whose count and titles come from the resource ids passed in, while each
 * position maps to a fixed fragment type, so titleResources[i] must name the page GetItem(i)
 * builds. Positions 0 to 3 give the contacts, groups, friends and notifications lists; any higher
 * position gives the more fragment.
 */
using Android.Support.V4.App;
using Android.Content;
using Java.Lang;
using Android.App;
using Dalvoza.Android.Fragments;
using JavaObject = Java.Lang.Object;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentManager = Android.Support.V4.App.FragmentManager;

namespace Dalvoza.Android.Adapters
{
    public class CustomFragmentPagerAdapter : FragmentPagerAdapter
    {
        private readonly Activity _context;
        private readonly int[] _titlesResources;

        public CustomFragmentPagerAdapter (Activity context, FragmentManager fm, int[] titleResources) : base(fm)
        {
            _context = context;
            _titlesResources = titleResources;
        }

        public override int Count => _titlesResources.Length;

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            return new String(_context.Resources.GetString(_titlesResources[position]));
        }

        public override Fragment GetItem(int position)
        {
            switch (position)
            {
                case 0:
                    return new ContactsListFragment();
                case 1:
                    return new GroupsListFragment();
                case 2:
                    return new FriendsListFragment();
                case 3:
                    return new NotificationsListFragment();
                // With more than five titles, every extra position also gets a new more fragment.
                default:
                    return new MoreFragment();
            }
        }
    }
}
