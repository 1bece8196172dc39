/*
 * Builds a form that sends either general feedback or a bug report about a chosen screen through
 * Common.BugReportHelper.ReportIssue. OnCreateView inflates the layout, wires both radio buttons
 * and the submit button to handlers, and fills the spinner from _bugReportTypes. The radio handler
 * switches the form between the two modes by showing or hiding the spinner and changing the
 * prompt. Submitting checks for a non-empty message and disables the button. It then sends the
 * report on a background task and returns to the UI thread to show an error or a thank-you alert,
 * and the alert's OK closes the activity.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Runtime;

using Android.Support.V4.App;
using Dalvoza.Android.Activities;

namespace Dalvoza.Android.Fragments
{
	public class FeedbackFragment : BaseFragment
	{
		private Spinner _bugReportType;
		private TextView _prompt;
		private EditText _message;
		private RadioButton _feedback;
		private RadioButton _bug;
		private Button _submit;

		/// <summary>
		/// Spinner entries, shown as enum names; their order matters because OnClickSubmit turns
		/// the selected position back into an IssueType by number.
		/// </summary>
		private string[] _bugReportTypes = new []
		{
			Common.IssueType.ActivityView.ToString(),
			Common.IssueType.AddFriendView.ToString(),
			Common.IssueType.ChatView.ToString(),
			Common.IssueType.CreateGroupView.ToString(),
			Common.IssueType.MessagesView.ToString(),
			Common.IssueType.ProfileView.ToString(),
			Common.IssueType.Other.ToString()
		};

		public FeedbackFragment() : base()
		{
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate(Resource.Layout.FragmentFeedback, container, false);

			_feedback = view.FindViewById<RadioButton>(Resource.Id.feedback);
			_feedback.Click += OnClickRadioButton;

			_bug = view.FindViewById<RadioButton>(Resource.Id.bug);
			_bug.Click += OnClickRadioButton;

			_submit = view.FindViewById<Button>(Resource.Id.submit);
			_submit.Click += OnClickSubmit;

			_bugReportType = view.FindViewById<Spinner>(Resource.Id.report_type);
			_bugReportType.Adapter = new ArrayAdapter(Activity, Resource.Layout.SpinnerItem, _bugReportTypes);

			_prompt = view.FindViewById<TextView>(Resource.Id.feedback_or_bug_report);
			_message = view.FindViewById<EditText>(Resource.Id.message);

			return view;
		}

		/// <summary>
		/// Both radio buttons share this handler; it picks the form by the sender's view ID and
		/// acts only when the clicked button ends up checked.
		/// </summary>
		public void OnClickRadioButton(object sender, EventArgs args)
		{
			RadioButton radioButton = (RadioButton)sender;
			bool selected = radioButton.Checked;

			switch(radioButton.Id)
			{
				case Resource.Id.feedback:
					if(selected)
						SetFeedbackForm();
					break;

				case Resource.Id.bug:
					if(selected)
						SetBugReportForm();
					break;
			}
		}

		public void OnClickSubmit(object sender, EventArgs args)
		{
			// An empty message sends nothing and only shows the blank-message alert.
			if(!String.IsNullOrEmpty(_message.Text))
			{
				// Disable submit button first since we don't want an extraneous reporting to be made
				if(_feedback.Checked)
				{
					_submit.Enabled = false;

					// The report is sent off the UI thread; the alert and the button reset go back
					// through RunOnUiThread because views may only be touched on that thread.
					Task.Factory.StartNew(() =>
					{
						bool success = Common.BugReportHelper.ReportIssue(Common.IssueType.Feedback, _message.Text);

						// If the fragment was detached while the report ran, Activity is null and
						// no alert is shown.
						if(Activity != null)
						{
							Activity.RunOnUiThread(() =>
							{
								// Display error message
								if(!success)
								{
									AndroidUtils.Alert(Activity, Resource.String.feedback_message_title, Resource.String.feedback_error);
								}
								else
								{
									// On successful feedback submission, display thank you message
									AndroidUtils.Alert(Activity, Resource.String.feedback_message_title, Resource.String.feedback_confirmation, (o, eventArgs) =>
									{
										// On Ok close the feedback screen
										Activity.Finish();
									});
								}

								// The button is re-enabled after either alert, so a failed report
								// can be retried.
								_submit.Enabled = true;
							});
						}
					});
				}
				else
				{
					// This branch runs whenever the feedback button is not checked, so the
					// spinner's current selection is always sent as the type.
					_submit.Enabled = false;

					Task.Factory.StartNew(() =>
					{
						// The spinner position plus one is cast to IssueType, so position 0
						// (ActivityView) is sent as enum value 1 and position 6 (Other) as 7; the
						// array order and the enum's numbering must stay in step.
						bool success = Common.BugReportHelper.ReportIssue((Common.IssueType)(_bugReportType.SelectedItemPosition + 1), _message.Text);

						if(Activity != null)
						{
							Activity.RunOnUiThread(() =>
							{
								if(!success)
								{
									// Display error
									AndroidUtils.Alert(Activity, Resource.String.feedback_message_title, Resource.String.feedback_error);
								}
								else
								{
									// On success display thank you message
									AndroidUtils.Alert(Activity, Resource.String.feedback_message_title, Resource.String.feedback_confirmation, (o, eventArgs) =>
									{
										// On Ok close the screen
										Activity.Finish();
									});
								}

								_submit.Enabled = true;
							});
						}
					});
				}
			}
			else
			{
				AndroidUtils.Alert(Activity, Resource.String.feedback_message_title, Resource.String.feedback_error_message_blank);
			}
		}

		private void SetBugReportForm()
		{
			_bugReportType.Visibility = ViewStates.Visible;
			_prompt.SetText(Resource.String.menu_report_bug);
		}

		private void SetFeedbackForm()
		{
			// Gone rather than Invisible, so the hidden spinner takes no space in the feedback
			// layout.
			_bugReportType.Visibility = ViewStates.Gone;
			_prompt.SetText(Resource.String.describe_the_issue_prompt);
		}
	}
}
