/*
 * Shows a frameless dialog listing four connection statuses and switches the user to the one
 * tapped. The fragment hands two parallel arrays, display titles and color resource ids, to
 * StatusListAdapter, which draws each row with its title and a round indicator. A tap maps the row
 * position to a status and calls FriendsService.ChangeStatus with an empty second argument, then
 * closes the dialog.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Common;
using Dratavo.ServiceClients.Contracts;
using Dalvoza.Android.Extensions;

namespace Dalvoza.Android.Fragments
{
	public class StatusDialogFragment : global::Android.Support.V4.App.DialogFragment
	{
		/// <summary>
		/// Titles and colors are matched by index, and OnClickListItem uses the same order: 0
		/// Online, 1 Away, 2 DoNotDisturb, 3 Invisible.
		/// </summary>
		private string[] _titles = new string[]
		{
			Radium.GetConnectionStatusDisplay(UserConnectionStatus.Online),
			Radium.GetConnectionStatusDisplay(UserConnectionStatus.Away),
			Radium.GetConnectionStatusDisplay(UserConnectionStatus.DoNotDisturb),
			Radium.GetConnectionStatusDisplay(UserConnectionStatus.Invisible),
		};
		/// <summary>
		/// The -1 marks the Invisible row, which gets the plain indicator with no color set.
		/// </summary>
		private int[] _colors = new int[]
		{
			Resource.Color.selectorStateOnline,
			Resource.Color.selectorStateAway,
			Resource.Color.selectorStateDnd,
			-1,
		};

		public View ContentView { get; set; }
		public ListView StatusListView { get; set; }

		public static StatusDialogFragment NewInstance()
		{
			var frag = new StatusDialogFragment();

			return frag;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// NoFrame drops the standard dialog frame and title, leaving the custom theme to style
			// the content.
			SetStyle((int)DialogFragmentStyle.NoFrame, Resource.Style.Theme_Dratavo_Dialog);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			ContentView = inflater.Inflate(Resource.Layout.FragmentDialogStatus, container, false);

			StatusListView = ContentView.FindViewById<ListView>(Resource.Id.statusList);
			// The hosting activity supplies the LayoutInflater the adapter uses for rows.
			StatusListView.Adapter = new StatusListAdapter(Activity, _titles, _colors);
			StatusListView.ItemClick += OnClickListItem;

			return ContentView;
		}

		private void OnClickListItem(object sender, AdapterView.ItemClickEventArgs args)
		{
			// The positions follow the order of _titles.
			switch (args.Position) {
				case 0:
					Radium.FriendsService.ChangeStatus(UserConnectionStatus.Online, "");
					break;
				case 1:
					Radium.FriendsService.ChangeStatus(UserConnectionStatus.Away, "");
					break;
				case 2:
					Radium.FriendsService.ChangeStatus(UserConnectionStatus.DoNotDisturb, "");
					break;
				case 3:
					Radium.FriendsService.ChangeStatus(UserConnectionStatus.Invisible, "");
					break;
			}
			Dismiss();
		}
	}
}

namespace Dalvoza.Android
{
	/// <summary>
	/// Serves the parallel status and color arrays, using each position as its item id. GetView
	/// indexes _colors by the same position, so the colors array must be at least as long as the
	/// statuses array.
	/// </summary>
	public class StatusListAdapter : BaseAdapter<string>
	{
		Activity _context;
		string[] _statuses;
		int[] _colors;

		public StatusListAdapter(Activity context, string[] statuses, int[] colors)
		{
			_context = context;
			_statuses = statuses;
			_colors = colors;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override int Count {
			get { return _statuses.Length; }
		}

		public override string this[int position] {
			get { return _statuses[position]; }
		}
			
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			// A recycled row is reused as it is; only its text and indicator are reset below.
			var view = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.ListItemStatus, parent, false);

			var textView = view.FindViewById<TextView>(Resource.Id.statusListItemText);
			textView.Text = _statuses[position];

			var indicatorView = view.FindViewById<ImageView>(Resource.Id.statusListItemIndicator);

			LayerDrawable drawable;
			// A negative entry selects the plain indicator. Any other entry selects the shadowed
			// variant and sets its inner color to that resource id.
			if (_colors[position] < 0) {
				drawable = (LayerDrawable)Application.Context.Resources.GetDrawable(Resource.Drawable.roundedIndicatorForUserImage);
			} else {
				drawable = (LayerDrawable)Application.Context.Resources.GetDrawable(Resource.Drawable.roundedIndicatorForUserImageWithShadow);
				drawable.SetInnerColor(_colors[position]);
			}
			indicatorView.SetImageDrawable(drawable);

			return view;
		}
	}
}
