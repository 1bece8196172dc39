/*
 * Base for screens that show one fragment under the toolbar: each subclass supplies that fragment
 * through CreateFragment, which is called only on a fresh start.
 */
using Android.OS;
using SupportFragment = Android.Support.V4.App.Fragment;

namespace Dalvoza.Android.Activities
{
    /// <summary>
    /// A screen with the toolbar and one fragment under it.
    /// </summary>
    public abstract class FragmentHostActivity : BaseActivity
    {
        protected abstract SupportFragment CreateFragment();

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentViewWithToolbar(Resource.Layout.Toolbar);

            // A non-null bundle means the activity is being recreated and the fragment manager
            // restores the earlier fragment, so adding another would stack a duplicate.
            if (bundle == null)
            {
                var transaction = SupportFragmentManager.BeginTransaction();
                transaction.Add(Resource.Id.activity_content, CreateFragment());
                transaction.Commit();
            }
        }
    }
}
