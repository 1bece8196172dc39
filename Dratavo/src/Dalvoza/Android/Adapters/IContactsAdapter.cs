/*
 * Lets a list screen ask its adapter for the contact at an item position without knowing the
 * adapter's concrete type.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

using Common;
using Dratavo.Logging;
using Dratavo.Voice.Client;
using FFImageLoading;
using FFImageLoading.Transformations;
using Dalvoza.Android.Extensions;
using Java.Lang;

namespace Dalvoza.Android.Adapters
{
    internal interface IContactsAdapter
    {
        Contact GetContact(int position);
    }
}
