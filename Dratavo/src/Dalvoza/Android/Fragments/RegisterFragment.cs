/*
 * Drives an Android sign-up screen: it collects email, username, password and confirmation, checks
 * them as the user types or moves focus, and submits them through Common.Radium. Focus handlers
 * swap field icons and clear buttons, and show or hide per-field errors through the Show/Hide
 * helper pairs. When the username field loses focus, a background task checks availability and
 * stores the answer in _usernameAvailable, which OnTextChanged needs before it enables Register.
 * RegisterClicked checks length limits, registers on a background task and returns to the UI
 * thread to map the outcome to a field error or, on success, to store credentials and open
 * MainActivity. Every handler uses views looked up in OnCreateView, so that method must run first.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.App;
using System.Net.Mail;
using Java.Lang;
using Android.Text.Method;
using Android.Text;
using Android.Content;
using Dalvoza.Android.Activities;
using System.Threading.Tasks;
using Dratavo.ServiceClients.Contracts;
using Common;

namespace Dalvoza.Android.Fragments
{
	public class RegisterFragment : BaseFragment
	{
		private ImageView _emailIcon, _usernameIcon, _passwordIcon, _confirmPasswordIcon;
		private EditText _email, _username, _password, _confirmPassword;
		private Button _register;
		private ImageButton _clearEmail, _clearUsername, _clearPassword, _clearConfirmPassword;

		private FontedTextView _errorEmail, _errorUsername, _errorPassword;
		private RelativeLayout _emailLayout, _usernameLayout, _passwordLayout, _confirmPasswordLayout;
		private CheckBox _newsletterCheckbox;

		/// <summary>
		/// Written only by the background availability check, and starts false. Typing alone
		/// therefore can't enable Register until the username field has lost focus once and the
		/// check returned true.
		/// </summary>
		private bool _usernameAvailable = false;

		public RegisterFragment ()
		{
		}


		public static RegisterFragment NewInstance ()
		{
			// Attaches an empty Arguments bundle; nothing is read from it in this class.
			var fragment = new RegisterFragment () { Arguments = new Bundle () };
			return fragment;
		}

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			HasOptionsMenu = true;
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate (Resource.Layout.RegisterLayout, container, false);

			_emailIcon = view.FindViewById<ImageView>(Resource.Id.emailIcon);
			_usernameIcon = view.FindViewById<ImageView>(Resource.Id.usernameIcon);
			_passwordIcon = view.FindViewById<ImageView>(Resource.Id.passwordIcon);
			_confirmPasswordIcon = view.FindViewById<ImageView>(Resource.Id.confirmPasswordIcon);

			_email = view.FindViewById<EditText> (Resource.Id.email);
			_email.FocusChange += OnEmailFocusChange;
			_email.TextChanged += OnTextChanged;
			_errorEmail = view.FindViewById<FontedTextView> (Resource.Id.errorEmail);

			_emailLayout = view.FindViewById<RelativeLayout> (Resource.Id.emailLayout);

			_username = view.FindViewById<EditText> (Resource.Id.username);
			_username.FocusChange += OnUsernameFocusChange;
			_username.TextChanged += OnTextChanged;
			_errorUsername = view.FindViewById<FontedTextView> (Resource.Id.errorUsername);

			_usernameLayout = view.FindViewById<RelativeLayout> (Resource.Id.usernameLayout);

			_password = view.FindViewById<EditText> (Resource.Id.password);
			_password.FocusChange += OnPasswordFocusChange;
			_password.TextChanged += OnTextChanged;
			_errorPassword = view.FindViewById<FontedTextView> (Resource.Id.errorPassword);

			_passwordLayout = view.FindViewById<RelativeLayout> (Resource.Id.passwordLayout);

			_confirmPassword = view.FindViewById<EditText> (Resource.Id.confirmPassword);
			_confirmPassword.FocusChange += OnConfirmPasswordFocusChange;
			_confirmPassword.TextChanged += OnTextChanged;

			_confirmPasswordLayout = view.FindViewById<RelativeLayout> (Resource.Id.confirmPasswordLayout);

			_clearEmail = view.FindViewById<ImageButton> (Resource.Id.clearEmail);
			_clearEmail.Click += (sender, args) => _email.Text = string.Empty;

			_clearUsername = view.FindViewById<ImageButton> (Resource.Id.clearUsername);
			_clearUsername.Click += (sender, args) => _username.Text = string.Empty;

			_clearPassword = view.FindViewById<ImageButton> (Resource.Id.clearPassword);
			_clearPassword.Click += (sender, args) => _password.Text = string.Empty;

			_clearConfirmPassword = view.FindViewById<ImageButton> (Resource.Id.clearConfirmPassword);
			_clearConfirmPassword.Click += (sender, args) => _confirmPassword.Text = string.Empty;

			_newsletterCheckbox = view.FindViewById<CheckBox> (Resource.Id.newsletterCheckbox);

			_register = view.FindViewById<Button> (Resource.Id.register);
			_register.Click += RegisterClicked;

			var footer = view.FindViewById<FontedTextView>(Resource.Id.legal);
			// The RegisterLegal resource is a format string whose {0} and {1} slots receive the
			// terms-of-service and privacy-policy strings. The result is then parsed as HTML.
			var legal = string.Format (Resources.GetString (Resource.String.RegisterLegal), Resources.GetString (Resource.String.TermsOfService), Resources.GetString (Resource.String.PrivacyPolicy));
			footer.TextFormatted = global::Android.Text.Html.FromHtml (legal);			
			// Lets any links in the parsed HTML respond to taps instead of showing as inert text.
			footer.MovementMethod = LinkMovementMethod.Instance;


			return view;
		}

		private void OnUsernameFocusChange (object sender, View.FocusChangeEventArgs args)
		{
			if (args.HasFocus) {
				// HideUsernameError resets the icon to the plain one, so it has to run before the
				// focus icon is set, or the plain icon would win.
				HideUsernameError ();
				_usernameIcon.SetImageResource (Resource.Drawable.icon_username_focus);
				_clearUsername.Visibility = ViewStates.Visible;
			} else {
				_usernameIcon.SetImageResource (Resource.Drawable.icon_username);
				_clearUsername.Visibility = ViewStates.Gone;

				//Verify Username DNE
				Task.Factory.StartNew (() => {
					// The out argument writes _usernameAvailable first, and then the chained
					// assignment overwrites it with the call's return value. Both resultSuccess
					// and the field end up holding that return value.
					var resultSuccess = _usernameAvailable = Common.Radium.CheckUsernameAvailablility (_username.Text, out _usernameAvailable);

					// The fragment may have been detached while the check ran; with no Activity,
					// the result is dropped without touching the UI.
					if(Activity != null){
						Activity.RunOnUiThread(() =>{
							if(!resultSuccess){
								_errorUsername.SetText(Resource.String.RegisterUsernameError);
								ShowUsernameError ();
							} else {
								HideUsernameError();
							}
						});
					}
				});

				// This runs right after the task is started, so the result of that check is not
				// known yet. Unlike OnTextChanged, this condition leaves out _usernameAvailable.
				_register.Enabled = IsValidEmail () && !FieldsEmpty () && _password.Text.Equals (_confirmPassword.Text);
			}
		}

		private void OnEmailFocusChange (object sender, View.FocusChangeEventArgs args)
		{
			if (args.HasFocus) {
				HideEmailError ();
				_emailIcon.SetImageResource (Resource.Drawable.icon_email_focus);
				_clearEmail.Visibility = ViewStates.Visible;

			} else {
				_emailIcon.SetImageResource (Resource.Drawable.icon_email);
				_clearEmail.Visibility = ViewStates.Gone;
				// A blank field that loses focus gets no error. Only non-blank text that
				// MailAddress rejects does, for example "bob@".
				if (!IsValidEmail () && !string.IsNullOrWhiteSpace (_email.Text)) {
					_errorEmail.SetText (Resource.String.RegisterEmailError);
					ShowEmailError ();
				}
			}
		}

		private void OnPasswordFocusChange (object sender, View.FocusChangeEventArgs args)
		{
			// Runs on both gaining and losing focus, before the icon swap, so a mismatch appears
			// as soon as focus moves between the two password fields.
			CheckPasswordsMatch ();

			if (args.HasFocus) {
				HidePasswordError ();				
				_passwordIcon.SetImageResource (Resource.Drawable.icon_password_focus);
				_clearPassword.Visibility = ViewStates.Visible;

			} else {
				_passwordIcon.SetImageResource (Resource.Drawable.icon_password);
				_clearPassword.Visibility = ViewStates.Gone;
			}			
		}

		private void OnConfirmPasswordFocusChange (object sender, View.FocusChangeEventArgs args)
		{
			CheckPasswordsMatch ();

			if (args.HasFocus) {
				_confirmPasswordIcon.SetImageResource (Resource.Drawable.icon_password_focus);
				_clearConfirmPassword.Visibility = ViewStates.Visible;

			} else {
				_confirmPasswordIcon.SetImageResource (Resource.Drawable.icon_password);
				_clearConfirmPassword.Visibility = ViewStates.Gone;
			}
		}

		private void CheckPasswordsMatch()
		{
			// The error is hidden while either field is blank or both match. For example, password
			// "secret1" with an empty confirmation shows nothing; "secret1" against "secret2"
			// shows the mismatch.
			if (string.IsNullOrWhiteSpace (_password.Text) ||
				string.IsNullOrWhiteSpace (_confirmPassword.Text) ||
				_password.Text.Equals (_confirmPassword.Text)) {
				HidePasswordError ();
			} else {
				_errorPassword.SetText (Resource.String.RegisterPasswordMismatch);
				ShowPasswordError ();
			}
		}

		private void RegisterClicked (object sender, EventArgs e)
		{
			// Lengths are of the untrimmed text and the bounds are inclusive. Usernames need 2–32
			// characters and passwords 6–32, so "a" fails and "ab" passes. The username is checked
			// first, so at most one of these errors is shown per click.
			if (_username.Text.Length < 2 || _username.Text.Length > 32) {
				_errorUsername.SetText (Resource.String.RegisterInvalidUsernameLength);
				ShowUsernameError ();
				return;
			} else if (_password.Text.Length < 6 || _password.Text.Length > 32) {
				_errorPassword.SetText (Resource.String.RegisterInvalidPasswordLength);
				ShowPasswordError ();
				return;
			}
			// Disabled during the request to block repeat submissions. It is set back to enabled
			// only inside the UI-thread callback.
			_register.Enabled = false;
			Task.Factory.StartNew(() => {
				RegisterStatus status;
				// Email and username are trimmed before sending; the password is sent as typed.
				var success = Common.Radium.Register(_email.Text.Trim(), _username.Text.Trim(), _password.Text, _newsletterCheckbox.Checked, out status);
				if(Activity != null){
					Activity.RunOnUiThread(()=>{
						if(success){
							// The credentials, Initialize and the switch to MainActivity happen
							// only when the user dismisses the success alert, not when
							// registration returns.
							AndroidUtils.Alert(Activity, string.Format(Resources.GetString(Resource.String.RegisterSuccessMessage), _username.Text), 
								Resources.GetString(Resource.String.RegisterSuccessTitle), (o, ee) =>
								{
									// The username is trimmed here the same way as in the Register
									// call, so the stored login matches the registered name.
									Common.Radium.Username = _username.Text.Trim ();
									Common.Radium.Password = _password.Text;
									Common.Radium.Initialize();
									Activity.Finish();
									StartActivity(new Intent(Activity, typeof(MainActivity)));
								});
						} else {
							switch(status){
								case RegisterStatus.EmailInUse:
									_errorEmail.SetText (Resource.String.RegisterEmailInUse);
									ShowEmailError();	
									break;

								case RegisterStatus.InvalidPassword:
									_errorPassword.SetText(Resource.String.RegisterInvalidPasswordLength);
									ShowPasswordError ();								
									break;

								case RegisterStatus.InvalidUsername:
									_errorUsername.SetText(Resource.String.RegisterInvalidUsernameLength);
									ShowUsernameError ();							
									break;

								case RegisterStatus.UsernameInUse:
									_errorUsername.SetText(Resource.String.RegisterUsernameError);
									ShowUsernameError();
									break;

								// Any other status, including one not named above, shows a generic
								// message under the username field, since the form has no general
								// error area.
								default:
									_errorUsername.SetText(Resource.String.RegisterGenericError);
									ShowUsernameError();
									break;

							}
						}

						// Runs after both success and failure. On success it runs before the alert
						// is dismissed.
						_register.Enabled = true;
					});
				}
			});
		}

		private void OnTextChanged (object sender, global::Android.Text.TextChangedEventArgs args)
		{
			// All four conditions must hold, including a completed availability check; empty
			// fields or a failed MailAddress parse keep Register disabled.
			var enableRegister = IsValidEmail () && !FieldsEmpty () && _password.Text.Equals (_confirmPassword.Text) && _usernameAvailable;
			// The match check runs only when the two lengths are equal. Typing "abc12" against
			// "abc123" stays quiet until the sixth character, so no mismatch error flashes while
			// the confirmation is still being typed.
			if (_password.Text.Length == _confirmPassword.Text.Length) {
				CheckPasswordsMatch ();
			}

			_register.Enabled = enableRegister;
		}

		private bool FieldsEmpty ()
		{
			// Uses IsNullOrEmpty, so whitespace-only text counts as filled here, unlike the blank
			// checks in CheckPasswordsMatch.
			return string.IsNullOrEmpty (_email.Text) || string.IsNullOrEmpty (_username.Text) ||	
				string.IsNullOrEmpty (_password.Text)	|| string.IsNullOrEmpty (_confirmPassword.Text);
			
		}

		private bool IsValidEmail ()
		{
			try {
				// MailAddress throws on empty or malformed input; any such exception is turned
				// into false below. The parsed address itself is not used.
				var addr = new MailAddress (_email.Text);
				return true;
			} catch {
				return false;
			}
		}

		private void ShowEmailError ()
		{
			// Each Show/Hide pair toggles the error text, switches the row background between
			// task_item_error and task_item_component, and sets the error or plain icon.
			_errorEmail.Visibility = ViewStates.Visible;
			_emailLayout.SetBackgroundResource (Resource.Drawable.task_item_error);
			_emailIcon.SetImageResource (Resource.Drawable.icon_email_error);
		}

		private void HideEmailError ()
		{
			_errorEmail.Visibility = ViewStates.Gone;
			_emailLayout.SetBackgroundResource (Resource.Drawable.task_item_component);
			_emailIcon.SetImageResource (Resource.Drawable.icon_email);
		}

		private void ShowUsernameError ()
		{
			_errorUsername.Visibility = ViewStates.Visible;
			_usernameLayout.SetBackgroundResource (Resource.Drawable.task_item_error);
			_usernameIcon.SetImageResource (Resource.Drawable.icon_username_error);
		}

		private void HideUsernameError ()
		{
			_errorUsername.Visibility = ViewStates.Gone;
			_usernameLayout.SetBackgroundResource (Resource.Drawable.task_item_component);
			_usernameIcon.SetImageResource (Resource.Drawable.icon_username);
		}

		private void ShowPasswordError()
		{
			_errorPassword.Visibility = ViewStates.Visible;
			_passwordLayout.SetBackgroundResource (Resource.Drawable.task_item_error);
			_passwordIcon.SetImageResource (Resource.Drawable.icon_password_error);
		}

		private void HidePasswordError()
		{
			_errorPassword.Visibility = ViewStates.Gone;
			_passwordLayout.SetBackgroundResource (Resource.Drawable.task_item_component);
			_passwordIcon.SetImageResource (Resource.Drawable.icon_password);
		}
	}
}
