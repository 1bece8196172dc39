/*
 * Base dialog fragment that inflates a shared alert layout without a title bar. It exposes that
 * layout's views as properties for subclasses, dismisses on cancel and sends confirm clicks to an
 * overridable hook.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Dalvoza.Android;
using System;
using Android.Support.V4.App;

namespace Dalvoza.Android.Fragments
{
	public class BaseDialogFragment : DialogFragment
	{
		public View ContentView { get; set; }
		public EditText Message { get; set; }
		public Button Confirm { get; set; }
		public Button Cancel { get; set; }
		public TextView Title { get; set; }
		public ImageView TitleIcon { get; set; }

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			SetStyle(StyleNoTitle, Resource.Style.DialogFragmentNotitle);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			ContentView = inflater.Inflate(Resource.Layout.BasicAlert, container, false);

			TitleIcon = ContentView.FindViewById<ImageView>(Resource.Id.alert_icon);
			Title = ContentView.FindViewById<TextView>(Resource.Id.text1);
			// Cancel is bound to the view with id alertyes and Confirm to alertno.
			Cancel = ContentView.FindViewById<Button>(Resource.Id.alertyes);
			Confirm = ContentView.FindViewById<Button>(Resource.Id.alertno);

			Message = ContentView.FindViewById<EditText>(Resource.Id.password);

			Cancel.Click += (sender, args) => Dismiss();
			Confirm.Click += OnClickConfirm;

			// A transparent window background leaves only the layout's own background visible.
			Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

			return ContentView;
		}

		/// <summary>
		/// Empty by default, so confirm does nothing and the dialog stays open unless a subclass
		/// overrides this.
		/// </summary>
		protected virtual void OnClickConfirm(object sender, EventArgs args)
		{

		}
	}
}
