/*
 * Base for support fragments: ActivityAB casts the host Activity to AppCompatActivity, so a null
 * host gives null and a host of another type makes the cast throw.
 */
using SupportFragment = Android.Support.V4.App.Fragment;
using Android.Widget;
using Android.Util;
using Android.OS;
using Android.Content;
using Android.Views;

namespace Dalvoza.Android.Fragments
{
    public class BaseFragment : SupportFragment
    {
        protected global::Android.Support.V7.App.AppCompatActivity ActivityAB
        {
            get
            {
                return (global::Android.Support.V7.App.AppCompatActivity)Activity;
            }
        }
    }
}
