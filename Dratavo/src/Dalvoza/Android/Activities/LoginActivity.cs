/*
 * Runs the sign-in screen. It collects a username and password, stores them on Radium and starts
 * Radium.Initialize on a background task, then waits for Radium.StateUpdated to report the
 * outcome. The state handler is subscribed only between OnResume and OnPause, so outcomes raised
 * while the activity is paused never reach it. Text and focus handlers keep the sign-in button and
 * the clear icons in step with the two fields. OnGlobalLayout hides the logo, the register area
 * and the feedback link whenever the content view shrinks past a fixed height difference.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Common;
using Dratavo.ServiceClients.Contracts;

namespace Dalvoza.Android.Activities
{
	/// <summary>
	/// AdjustResize makes the content view shrink while the soft keyboard is shown, which is what
	/// OnGlobalLayout measures. StateHidden keeps the keyboard closed when the screen opens.
	/// </summary>
	[Activity( Label = "Dratavo",
	           Icon = "@drawable/ic_launcherx",
	           WindowSoftInputMode = SoftInput.AdjustResize | SoftInput.StateHidden,
	           Theme = "@style/Theme.Dratavo",
	           ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
	public class LoginActivity
		: BaseActivity,
		  ViewTreeObserver.IOnGlobalLayoutListener
	{
		public LoginActivity()
		{
		}

		private ImageView _userIcon, _lockIcon;
		private EditText _username, _password;
		private ImageButton _usernameClearIcon, _passwordClearIcon;
		private Button _signIn;
		private ProgressDialog _loginProgress;
		private ImageView _logo;
		/// <summary>
		/// The root view is measured on every layout pass, and the register layout is one of the
		/// views hidden when it shrinks.
		/// </summary>
		private View _activityRootView, _registerLayout, _forgotPasswordLayout;
		/// <summary>
		/// Styled as an underlined link that opens FeedbackActivity, and hidden together with the
		/// logo by OnGlobalLayout.
		/// </summary>
		private FontedTextView _bugReport;

		protected override void OnCreate( Bundle bundle )
		{
			base.OnCreate( bundle );

			AndroidUtils.Debug( "LoginActivity => OnCreate()", false, AndroidUtils.LogType.Info );

			SetContentView( Resource.Layout.Login );

			// Reconnection attempts of the network service are halted as soon as the sign-in
			// screen is built, so a connection is next requested through OnSignInClick.
			Radium.NetworkService.StopReconnecting();

			// Root view for determining layout of elements
			_activityRootView = FindViewById( Resource.Id.PreLoginLayout );
			// The activity itself is the listener, so OnGlobalLayout runs after every layout pass
			// of this tree, including resizes caused by the keyboard.
			_activityRootView.ViewTreeObserver.AddOnGlobalLayoutListener( this );

			// If setting the background throws, the failure is only logged and OnCreate carries
			// on, so the screen still opens without it.
			try
			{
				_activityRootView.SetBackgroundResource( Resource.Drawable.bg_auth );
			}
			catch (Exception)
			{
				AndroidUtils.Debug( "LoginActivity failed to set a background.", false, AndroidUtils.LogType.Info );
			}

			_username                    =  FindViewById<EditText>( Resource.Id.txt_username );
			_username.FocusChange        += OnUsernameFocusChange;
			// Both fields share this handler, so the sign-in button's state is always recomputed
			// from both texts, whichever one changed.
			_username.TextChanged        += OnTextChanged;

			_password                    =  FindViewById<EditText>( Resource.Id.txt_password );
			_password.FocusChange        += OnPasswordFocusChange;
			_password.TextChanged        += OnTextChanged;
			// The Go action on the password keyboard starts sign-in the same way as the button.
			_password.EditorAction       += OnPasswordEditorAction;

			// One indeterminate dialog is created here and reused for every attempt. OnSignInClick
			// shows it and OnRadiumStateUpdated cancels it.
			_loginProgress               =  new ProgressDialog( this ) { Indeterminate = true };
			_loginProgress.SetMessage( Resources.GetString( Resource.String.login_authenticate ) );

			_logo = FindViewById<ImageView>( Resource.Id.logo );

			_signIn         =  FindViewById<Button>( Resource.Id.btn_signin );
			_signIn.Click   += OnSignInClick;

			_registerLayout                 =  FindViewById( Resource.Id.new_layout );

			Button registerAccount =  FindViewById<Button>( Resource.Id.btn_create_account );
			registerAccount.Click   += ( sender, args ) =>
			{
				StartActivity( new Intent( this, typeof(RegisterActivity) ) );
			};

			_forgotPasswordLayout =  FindViewById( Resource.Id.forgot_password_layout );

			View forgotPassword         =  FindViewById( Resource.Id.btn_forgot_password );
			forgotPassword.Click        +=
				( sender, e ) =>
				{
					global::Android.Net.Uri      uri              =  global::Android.Net.Uri.Parse( "http://beta.app.example/recover-account" );
					Intent               resetPasswordIntent =  new Intent( Intent.ActionView, uri );
					// ActionView with the browsable category hands the recovery page to a browser
					// instead of an activity of this app.
					resetPasswordIntent.AddCategory( Intent.CategoryBrowsable );

					StartActivity( resetPasswordIntent );
				};

			_userIcon               =  FindViewById<ImageView>( Resource.Id.user_icon );
			_lockIcon               =  FindViewById<ImageView>( Resource.Id.pass_icon );
			_usernameClearIcon      =  FindViewById<ImageButton>( Resource.Id.username_clear );
			// Setting Text to empty raises TextChanged, so clearing either field also disables the
			// sign-in button through OnTextChanged.
			_usernameClearIcon.Click +=
				( sender, args ) =>
				{
					_username.Text = string.Empty;
				};
			_passwordClearIcon      =  FindViewById<ImageButton>( Resource.Id.password_clear );
			_passwordClearIcon.Click +=
				( sender, args ) =>
				{
					_password.Text = string.Empty;
				};

			string linksFormat                 =  Resources.GetString( Resource.String.login_links );
			string termsText                            =  Resources.GetString( Resource.String.drawer_item_terms );
			string privacyText                        =  Resources.GetString( Resource.String.login_links_privacy );
			FontedTextView credits                      =  FindViewById<FontedTextView>( Resource.Id.credits );
			// The format resource is filled with the terms and privacy labels and parsed as HTML.
			// LinkMovementMethod is what makes links in the result respond to taps.
			credits.TextFormatted                       =  Html.FromHtml( string.Format( linksFormat, termsText, privacyText ) );
			credits.MovementMethod                      =  LinkMovementMethod.Instance;


			_bugReport                                 =  FindViewById<FontedTextView>( Resource.Id.sign_in_person );
			// Assigning PaintFlags replaces all paint flags with underline alone. Reusing the link
			// text colours then makes the view look like a link.
			_bugReport.PaintFlags                      =  PaintFlags.UnderlineText;
			_bugReport.SetTextColor( _bugReport.LinkTextColors );
			_bugReport.Click                            +=
				( sender, args ) =>
				{
					StartActivity( new Intent( this, typeof(FeedbackActivity) ) );
				};
		}

		protected override void OnResume()
		{
			base.OnResume();

			AndroidUtils.Debug( "LoginActivity => OnResume() => Radium.StateUpdated Subscribed", false, AndroidUtils.LogType.Info );

			// This must stay paired with the removal in OnPause. An extra subscription would run
			// the handler twice per state change.
			Radium.StateUpdated += OnRadiumStateUpdated;
		}

		protected override void OnPause()
		{
			base.OnPause();

			AndroidUtils.Debug( "LoginActivity => OnPause() => Radium.StateUpdated Unsubscribed", false, AndroidUtils.LogType.Info );

			Radium.StateUpdated -= OnRadiumStateUpdated;
		}

		/// <summary>
		/// Does nothing when either field is empty. Otherwise it hides the keyboard, copies the
		/// credentials onto Radium, queues Initialize and shows the progress dialog. The outcome
		/// arrives later through OnRadiumStateUpdated. It is also called with null arguments from
		/// OnPasswordEditorAction.
		/// </summary>
		private void OnSignInClick( object sender, EventArgs args )
		{
			if (FieldsEmpty())
			{
				return;
			}

			// Hide the virtual keyboard
			var imm = (InputMethodManager)GetSystemService( InputMethodService );

			if (imm != null && CurrentFocus != null)
			{
				imm.HideSoftInputFromWindow( CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways );
			}

			// The credentials are set before the background task is started, so they are already
			// in place when Radium.Initialize runs.
			Radium.Username  = _username.Text;
			Radium.Password = _password.Text;

			AndroidUtils.Debug( "LoginActivity => OnSignInClick() => Initialize()", false, AndroidUtils.LogType.Info );

			// Initialize runs off the UI thread, so this handler returns at once and the progress
			// dialog can be drawn.
			Task.Factory.StartNewBackgroundSafe( () => Radium.Initialize() );

			_loginProgress.Show();
		}

		private void OnRadiumStateUpdated( object sender, Radium.StateUpdatedEventArgs e )
		{
			// The whole handler runs on the UI thread because every branch touches the dialog or
			// the activity.
			RunOnUiThread( () =>
			{
				AndroidUtils.Debug( "LoginActivity => OnRadiumStateUpdated()", false, AndroidUtils.LogType.Info );

				switch (e.State)
				{
					// On success the dialog is closed and the sign-in screen finishes.
					case Radium.States.ConnectSucceeded:
						_loginProgress.Cancel();
						Finish();
						break;
					case Radium.States.AuthenticationFailed:
						AndroidUtils.Debug( "LoginActivity => OnRadiumStateUpdated() => AuthenticationFailed", false, AndroidUtils.LogType.Info );

						_loginProgress.Cancel();
						// After an authentication failure, reconnection is stopped, so a new
						// attempt waits for the user to sign in again.
						Radium.NetworkService.StopReconnecting();

						// The alert appears only while both fields are filled. It uses the generic
						// message unless ClientLoginStatus is InvalidPassword or UnknownUsername.
						// A null status, or any other value, keeps login_failed_message.
						if (!FieldsEmpty())
						{
							int titleId   = Resource.String.login_failed_title;
							int messageId = Resource.String.login_failed_message;

							LoginStatus? loginStatus = Radium.LoginService.ClientLoginStatus;
							if (loginStatus.HasValue)
							{
								switch (loginStatus.Value)
								{
									case LoginStatus.InvalidPassword:
										messageId = Resource.String.login_failed_invalid_password;
										break;
									case LoginStatus.UnknownUsername:
										messageId = Resource.String.login_failed_unknown_username;
										break;
								}
							}

							AndroidUtils.Alert( this, titleId, messageId, null );
						}
						break;
					// A connection failure closes the dialog and stops reconnection but shows no
					// alert. States not listed here are ignored.
					case Radium.States.ConnectFailed:
						AndroidUtils.Debug( "LoginActivity => OnRadiumStateUpdated() => ConnectFailed", false, AndroidUtils.LogType.Info );

						_loginProgress.Cancel();
						Radium.NetworkService.StopReconnecting();
						break;
				}
			} );
		}

		/// <summary>
		/// True when either field is null or empty. Whitespace counts as text, so a username of a
		/// single space passes.
		/// </summary>
		private bool FieldsEmpty()
		{
			return (string.IsNullOrEmpty( _username.Text ) || string.IsNullOrEmpty( _password.Text ));
		}

		private void OnTextChanged( object sender, global::Android.Text.TextChangedEventArgs args )
		{
			_signIn.Enabled = !FieldsEmpty();
		}

		private void OnUsernameFocusChange( object sender, View.FocusChangeEventArgs args )
		{
			if (args.HasFocus)
			{
				_userIcon.SetImageResource( Resource.Drawable.ic_user_active );
				_usernameClearIcon.Visibility = ViewStates.Visible;
			}
			else
			{
				_userIcon.SetImageResource( Resource.Drawable.ic_user_idle );
				_usernameClearIcon.Visibility = ViewStates.Gone;
			}
		}

		private void OnPasswordFocusChange( object sender, View.FocusChangeEventArgs args )
		{
			if (args.HasFocus)
			{
				_lockIcon.SetImageResource( Resource.Drawable.ic_lock_closed_active );
				_passwordClearIcon.Visibility = ViewStates.Visible;
			}
			else
			{
				_lockIcon.SetImageResource( Resource.Drawable.ic_lock_closed_idle );
				_passwordClearIcon.Visibility = ViewStates.Gone;
			}
		}

		private void OnPasswordEditorAction( object sender, TextView.EditorActionEventArgs args )
		{
			bool handled = false;

			if (args.ActionId == ImeAction.Go)
			{
				OnSignInClick( null, null );
				handled = true;
			}

			args.Handled = handled;
		}

		public void OnGlobalLayout()
		{
			// The window root's height minus this view's height. For example, 1920 - 1200 = 720 is
			// over 300, so the three views are hidden. 1920 - 1860 = 60 is not, so they are shown.
			int heightDiff = _activityRootView.RootView.Height - _activityRootView.Height;

			// Show or hide the login logo and create account text depending on current
			// screen size
			_logo.Visibility = heightDiff > 300 ? ViewStates.Gone : ViewStates.Visible;

			_registerLayout.Visibility = heightDiff > 300 ? ViewStates.Gone : ViewStates.Visible;

			_bugReport.Visibility = heightDiff > 300 ? ViewStates.Gone : ViewStates.Visible;
		}

	}
}
