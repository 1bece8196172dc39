// Ids of the app's resources (Resources/), as Android's build would generate them.
namespace Dalvoza.Android
{
	public partial class Resource
	{
		public partial class Attribute
		{
			public const int actionBarSize = 0x7f010000;
			public const int otherFont = 0x7f010001;
		}

		public partial class Drawable
		{
			public const int AvatarInactive = 0x7f020000;
			public const int AvatarLOL = 0x7f020001;
			public const int DefaultAvatar = 0x7f020002;
			public const int FriendRemoveIcon = 0x7f020003;
			public const int GroupRemoveIcon = 0x7f020004;
			public const int PencilIcon = 0x7f020005;
			public const int SearchClearWhite = 0x7f020006;
			public const int SearchIconWhite = 0x7f020007;
			public const int avatar_back_small = 0x7f020008;
			public const int bg_auth = 0x7f020009;
			public const int flame = 0x7f02000a;
			public const int flame_notification = 0x7f02000b;
			public const int group_icon = 0x7f02000c;
			public const int group_status_community = 0x7f02000d;
			public const int group_status_guild = 0x7f02000e;
			public const int group_status_streamer = 0x7f02000f;
			public const int ic_avatar_20dp_placeholder = 0x7f020010;
			public const int ic_call_white_24dp = 0x7f020011;
			public const int ic_default_avatarx = 0x7f020012;
			public const int ic_default_groupx = 0x7f020013;
			public const int ic_launcherx = 0x7f020014;
			public const int ic_lock_closed_active = 0x7f020015;
			public const int ic_lock_closed_idle = 0x7f020016;
			public const int ic_search = 0x7f020017;
			public const int ic_skype_logo = 0x7f020018;
			public const int ic_small_success = 0x7f020019;
			public const int ic_status_offline = 0x7f02001a;
			public const int ic_status_shape = 0x7f02001b;
			public const int ic_unknown_profile = 0x7f02001c;
			public const int ic_user_active = 0x7f02001d;
			public const int ic_user_idle = 0x7f02001e;
			public const int ic_x_icon = 0x7f02001f;
			public const int icon_email = 0x7f020020;
			public const int icon_email_error = 0x7f020021;
			public const int icon_email_focus = 0x7f020022;
			public const int icon_password = 0x7f020023;
			public const int icon_password_error = 0x7f020024;
			public const int icon_password_focus = 0x7f020025;
			public const int icon_username = 0x7f020026;
			public const int icon_username_error = 0x7f020027;
			public const int icon_username_focus = 0x7f020028;
			public const int missingavatar = 0x7f020029;
			public const int notify_default_avatar = 0x7f02002a;
			public const int notify_default_group_avatar = 0x7f02002b;
			public const int placeholder_groupavatar = 0x7f02002c;
			public const int roundedIndicatorForUserImage = 0x7f02002d;
			public const int roundedIndicatorForUserImageWithShadow = 0x7f02002e;
			public const int tab_activity = 0x7f02002f;
			public const int tab_activity_enabled = 0x7f020030;
			public const int tab_activity_normal = 0x7f020031;
			public const int tab_friends = 0x7f020032;
			public const int tab_friends_enabled = 0x7f020033;
			public const int tab_friends_normal = 0x7f020034;
			public const int tab_group = 0x7f020035;
			public const int tab_group_enabled = 0x7f020036;
			public const int tab_group_normal = 0x7f020037;
			public const int tab_messages = 0x7f020038;
			public const int tab_messages_enabled = 0x7f020039;
			public const int tab_messages_normal = 0x7f02003a;
			public const int tab_other = 0x7f02003b;
			public const int tab_other_enabled = 0x7f02003c;
			public const int tab_other_normal = 0x7f02003d;
			public const int tabs_color = 0x7f02003e;
			public const int task_item_component = 0x7f02003f;
			public const int task_item_error = 0x7f020040;
			public const int user_status = 0x7f020041;
			public const int user_status_offline = 0x7f020042;
		}

		public partial class Mipmap
		{
			public const int avatar_generic = 0x7f030000;
			public const int profile_add_friend_icon = 0x7f030001;
		}

		public partial class Layout
		{
			public const int ActivityRegister = 0x7f040000;
			public const int BasicAlert = 0x7f040001;
			public const int Chat = 0x7f040002;
			public const int ContactsList = 0x7f040003;
			public const int CreateGroupTrayMenu = 0x7f040004;
			public const int FragmentDialogStatus = 0x7f040005;
			public const int FragmentEditProfile = 0x7f040006;
			public const int FragmentFeedback = 0x7f040007;
			public const int FragmentFriendRequests = 0x7f040008;
			public const int FragmentFriendSearch = 0x7f040009;
			public const int FragmentFriendsList = 0x7f04000a;
			public const int FragmentGroupMemberList = 0x7f04000b;
			public const int FragmentLayout = 0x7f04000c;
			public const int Fragment_Profile = 0x7f04000d;
			public const int FriendSuggestionsListRow = 0x7f04000e;
			public const int FriendsSearchListRow = 0x7f04000f;
			public const int Groups = 0x7f040010;
			public const int GroupsListSmallItem = 0x7f040011;
			public const int HeaderView_Profile = 0x7f040012;
			public const int HelperItemFriendListHeader = 0x7f040013;
			public const int ListItemStatus = 0x7f040014;
			public const int List_ProfileFriendRow = 0x7f040015;
			public const int List_ProfileIdentityRow = 0x7f040016;
			public const int Login = 0x7f040017;
			public const int Main = 0x7f040018;
			public const int NotificationItem = 0x7f040019;
			public const int NotificationsListFragment = 0x7f04001a;
			public const int ProfileActivity = 0x7f04001b;
			public const int ProfileHeader = 0x7f04001c;
			public const int RegisterLayout = 0x7f04001d;
			public const int ReportUserDialogFragment = 0x7f04001e;
			public const int SimpleSpinnerDropDownItemFont = 0x7f04001f;
			public const int SpinnerItem = 0x7f040020;
			public const int Spinner_Item_White = 0x7f040021;
			public const int Toolbar = 0x7f040022;
			public const int UploadImageDialog = 0x7f040023;
			public const int chat = 0x7f040024;
			public const int friend_requests_cell = 0x7f040025;
			public const int groups_participant_cell = 0x7f040026;
			public const int row_avatar_grid = 0x7f040027;
			public const int ContactsListRow = 0x7f040028;
			public const int ChatListRow = 0x7f040029;
			public const int ToolbarList = 0x7f04002a;
			public const int Call = 0x7f04002b;
			public const int IncomingCall = 0x7f04002c;
		}

		public partial class Raw
		{
			public const int notification_incoming = 0x7f050000;
		}

		public partial class Xml
		{
			public const int Settings = 0x7f060000;
		}

		public partial class Array
		{
			public const int language_values = 0x7f070000;
			public const int languages = 0x7f070001;
		}

		public partial class Color
		{
			public const int APP_COLOR_NC_ACCENT = 0x7f080000;
			public const int FriendTypeIndicatorCustom = 0x7f080001;
			public const int FriendTypeIndicatorGuild = 0x7f080002;
			public const int FriendTypeIndicatorPrivate = 0x7f080003;
			public const int FriendTypeIndicatorStreamer = 0x7f080004;
			public const int NotificationsAwaitingMeColor = 0x7f080005;
			public const int NotificationsBackgroundColor = 0x7f080006;
			public const int avatar_placeholder = 0x7f080007;
			public const int cabernet = 0x7f080008;
			public const int dalvoza_status_away = 0x7f080009;
			public const int dalvoza_status_do_not_disturb = 0x7f08000a;
			public const int dalvoza_status_online = 0x7f08000b;
			public const int dark_text_hint = 0x7f08000c;
			public const int dratavo_bright_blue = 0x7f08000d;
			public const int dratavo_red = 0x7f08000e;
			public const int dratavo_red_highlight = 0x7f08000f;
			public const int highlight = 0x7f080010;
			public const int loading_bar = 0x7f080011;
			public const int mineshaft = 0x7f080012;
			public const int purple = 0x7f080013;
			public const int selectorStateAway = 0x7f080014;
			public const int selectorStateDnd = 0x7f080015;
			public const int selectorStateOnline = 0x7f080016;
			public const int statusAwayInner = 0x7f080017;
			public const int statusBusyInner = 0x7f080018;
			public const int statusOnlineInner = 0x7f080019;
			public const int theme_accent_2 = 0x7f08001a;
			public const int white = 0x7f08001b;
		}

		public partial class Dimension
		{
			public const int notification_large_icon_width = 0x7f090000;
			public const int profile_image_margin = 0x7f090001;
			public const int profile_image_margin_larger = 0x7f090002;
			public const int profile_image_radius = 0x7f090003;
			public const int profile_image_radius_larger = 0x7f090004;
		}

		public partial class Id
		{
			public const int AboutMe = 0x7f0a0000;
			public const int Avatar = 0x7f0a0001;
			public const int AvatarBackground = 0x7f0a0002;
			public const int Button_Cancel = 0x7f0a0003;
			public const int Button_OK = 0x7f0a0004;
			public const int Confirm = 0x7f0a0005;
			public const int Decline = 0x7f0a0006;
			public const int DisplayName = 0x7f0a0007;
			public const int EditProfile = 0x7f0a0008;
			public const int Favorite = 0x7f0a0009;
			public const int FragmentContainer = 0x7f0a000a;
			public const int Friends = 0x7f0a000b;
			public const int FriendsGridView = 0x7f0a000c;
			public const int FriendsListLayoutSectionTitle = 0x7f0a000d;
			public const int FriendsListSectionTitle = 0x7f0a000e;
			public const int FullResolutionImage = 0x7f0a000f;
			public const int GroupFriendsListView = 0x7f0a0010;
			public const int GroupsListView = 0x7f0a0011;
			public const int HelperPlaceholder = 0x7f0a0012;
			public const int IdentitiesGridView = 0x7f0a0013;
			public const int IdentitiesLabel = 0x7f0a0014;
			public const int IdentitiesTextView = 0x7f0a0015;
			public const int Image = 0x7f0a0016;
			public const int ImageViewGroupSmallListAvatar = 0x7f0a0017;
			public const int LoadingIndicator = 0x7f0a0018;
			public const int Location = 0x7f0a0019;
			public const int MutualFriends = 0x7f0a001a;
			public const int Name = 0x7f0a001b;
			public const int PreLoginLayout = 0x7f0a001c;
			public const int ProfileToolbar = 0x7f0a001d;
			public const int RefreshLayout = 0x7f0a001e;
			public const int Remove = 0x7f0a001f;
			public const int RemoveFavorite = 0x7f0a0020;
			public const int Rename = 0x7f0a0021;
			public const int ReportUser = 0x7f0a0022;
			public const int SelectedCheckmark = 0x7f0a0023;
			public const int Status = 0x7f0a0024;
			public const int StatusIcon = 0x7f0a0025;
			public const int SubText = 0x7f0a0026;
			public const int TextEditAddFriend = 0x7f0a0027;
			public const int TextEditGroupName = 0x7f0a0028;
			public const int TextViewGroupSmallListName = 0x7f0a0029;
			public const int Username = 0x7f0a002a;
			public const int action_create_group = 0x7f0a002b;
			public const int action_done = 0x7f0a002c;
			public const int action_search = 0x7f0a002d;
			public const int activity_content = 0x7f0a002e;
			public const int add = 0x7f0a002f;
			public const int addFavorite = 0x7f0a0030;
			public const int addToGroup = 0x7f0a0031;
			public const int alert_icon = 0x7f0a0032;
			public const int alertno = 0x7f0a0033;
			public const int alertyes = 0x7f0a0034;
			public const int avatar = 0x7f0a0035;
			public const int body = 0x7f0a0036;
			public const int btn_create_account = 0x7f0a0037;
			public const int btn_forgot_password = 0x7f0a0038;
			public const int btn_signin = 0x7f0a0039;
			public const int btn_upload_attachment = 0x7f0a003a;
			public const int bug = 0x7f0a003b;
			public const int button_do_not_accept = 0x7f0a003c;
			public const int callFriend = 0x7f0a003d;
			public const int callGroup = 0x7f0a003e;
			public const int card_bg = 0x7f0a003f;
			public const int chatLayout = 0x7f0a0040;
			public const int clearConfirmPassword = 0x7f0a0041;
			public const int clearEmail = 0x7f0a0042;
			public const int clearPassword = 0x7f0a0043;
			public const int clearUsername = 0x7f0a0044;
			public const int confirmPassword = 0x7f0a0045;
			public const int confirmPasswordIcon = 0x7f0a0046;
			public const int confirmPasswordLayout = 0x7f0a0047;
			public const int contact_list = 0x7f0a0048;
			public const int credits = 0x7f0a0049;
			public const int divider = 0x7f0a004a;
			public const int edit_menu_submit = 0x7f0a004b;
			public const int email = 0x7f0a004c;
			public const int emailIcon = 0x7f0a004d;
			public const int emailLayout = 0x7f0a004e;
			public const int errorEmail = 0x7f0a004f;
			public const int errorPassword = 0x7f0a0050;
			public const int errorUsername = 0x7f0a0051;
			public const int feedback = 0x7f0a0052;
			public const int feedback_or_bug_report = 0x7f0a0053;
			public const int forgot_password_layout = 0x7f0a0054;
			public const int friendRequestSection = 0x7f0a0055;
			public const int friendRequestSectionTitle = 0x7f0a0056;
			public const int friendRequestsFriendAccept = 0x7f0a0057;
			public const int friendRequestsFriendAvatar = 0x7f0a0058;
			public const int friendRequestsFriendDecline = 0x7f0a0059;
			public const int friendRequestsFriendGame = 0x7f0a005a;
			public const int friendRequestsFriendName = 0x7f0a005b;
			public const int friendRequestsFriendPendingCancel = 0x7f0a005c;
			public const int friendRequestsFriendStatus = 0x7f0a005d;
			public const int friendRequestsMutual = 0x7f0a005e;
			public const int friend_received_icon = 0x7f0a005f;
			public const int friend_request_count = 0x7f0a0060;
			public const int friend_requests = 0x7f0a0061;
			public const int friend_suggestion_count = 0x7f0a0062;
			public const int friend_suggestions = 0x7f0a0063;
			public const int friends_search_badge = 0x7f0a0064;
			public const int friends_search_detail = 0x7f0a0065;
			public const int groupMembers = 0x7f0a0066;
			public const int groupParticipantAvatar = 0x7f0a0067;
			public const int groupParticipantCheckbox = 0x7f0a0068;
			public const int groupParticipantSectionLayout = 0x7f0a0069;
			public const int groupParticipantSectionTitle = 0x7f0a006a;
			public const int groupParticipantUserName = 0x7f0a006b;
			public const int helper_placeholder = 0x7f0a006c;
			public const int legal = 0x7f0a006d;
			public const int list = 0x7f0a006e;
			public const int listView = 0x7f0a006f;
			public const int list_view = 0x7f0a0070;
			public const int loading = 0x7f0a0071;
			public const int loadingIndicator = 0x7f0a0072;
			public const int loading_indicator = 0x7f0a0073;
			public const int logo = 0x7f0a0074;
			public const int main = 0x7f0a0075;
			public const int mainLayout = 0x7f0a0076;
			public const int mentionList = 0x7f0a0077;
			public const int message = 0x7f0a0078;
			public const int message_edit_text = 0x7f0a0079;
			public const int muteGroup = 0x7f0a007a;
			public const int myCircleColor = 0x7f0a007b;
			public const int new_layout = 0x7f0a007c;
			public const int newsletterCheckbox = 0x7f0a007d;
			public const int notification_bio_text = 0x7f0a007e;
			public const int notification_change_image = 0x7f0a007f;
			public const int notification_city_text = 0x7f0a0080;
			public const int notification_country_list = 0x7f0a0081;
			public const int notification_realname_text = 0x7f0a0082;
			public const int notification_set_avatar_grid = 0x7f0a0083;
			public const int notification_state_text = 0x7f0a0084;
			public const int pass_icon = 0x7f0a0085;
			public const int password = 0x7f0a0086;
			public const int passwordIcon = 0x7f0a0087;
			public const int passwordLayout = 0x7f0a0088;
			public const int password_clear = 0x7f0a0089;
			public const int placeholder = 0x7f0a008a;
			public const int reconnect = 0x7f0a008b;
			public const int reconnectAnimationBar = 0x7f0a008c;
			public const int reconnectProgressBar = 0x7f0a008d;
			public const int reconnectTextView = 0x7f0a008e;
			public const int register = 0x7f0a008f;
			public const int registerFragment = 0x7f0a0090;
			public const int relationship = 0x7f0a0091;
			public const int removeFavorite = 0x7f0a0092;
			public const int reportUser = 0x7f0a0093;
			public const int report_reason_spinner = 0x7f0a0094;
			public const int report_type = 0x7f0a0095;
			public const int return_to_call = 0x7f0a0096;
			public const int row_sub_text = 0x7f0a0097;
			public const int row_text = 0x7f0a0098;
			public const int search = 0x7f0a0099;
			public const int search_all = 0x7f0a009a;
			public const int search_all_container = 0x7f0a009b;
			public const int search_button = 0x7f0a009c;
			public const int search_close_btn = 0x7f0a009d;
			public const int search_mag_icon = 0x7f0a009e;
			public const int search_src_text = 0x7f0a009f;
			public const int send = 0x7f0a00a0;
			public const int sign_in_person = 0x7f0a00a1;
			public const int statusList = 0x7f0a00a2;
			public const int statusListItemIndicator = 0x7f0a00a3;
			public const int statusListItemText = 0x7f0a00a4;
			public const int submit = 0x7f0a00a5;
			public const int submit_button = 0x7f0a00a6;
			public const int swipe_refresh_layout = 0x7f0a00a7;
			public const int swipelayout = 0x7f0a00a8;
			public const int swiperefresh = 0x7f0a00a9;
			public const int tabs = 0x7f0a00aa;
			public const int text1 = 0x7f0a00ab;
			public const int toolbar = 0x7f0a00ac;
			public const int txt_password = 0x7f0a00ad;
			public const int txt_username = 0x7f0a00ae;
			public const int unableToConnectTextView = 0x7f0a00af;
			public const int unmuteGroup = 0x7f0a00b0;
			public const int user_avatar = 0x7f0a00b1;
			public const int user_icon = 0x7f0a00b2;
			public const int username = 0x7f0a00b3;
			public const int usernameIcon = 0x7f0a00b4;
			public const int usernameLayout = 0x7f0a00b5;
			public const int username_clear = 0x7f0a00b6;
			public const int viewProfile = 0x7f0a00b7;
			public const int viewServerList = 0x7f0a00b8;
			public const int viewpager = 0x7f0a00b9;
			public const int call_mute = 0x7f0a00ba;
			public const int call_speaker = 0x7f0a00bb;
			public const int call_add_friend = 0x7f0a00bc;
			public const int call_hang_up = 0x7f0a00bd;
			public const int call_accept = 0x7f0a00be;
			public const int call_decline = 0x7f0a00bf;
			public const int additions = 0x7f0a00c0;
		}

		public partial class String
		{
			public const int deletedMessage = 0x7f0b0000;
			public const int added = 0x7f0b0001;
			public const int and = 0x7f0b0002;
			public const int from = 0x7f0b0003;
			public const int group = 0x7f0b0004;
			public const int removed = 0x7f0b0005;
			public const int someone = 0x7f0b0006;
			public const int someoneStart = 0x7f0b0007;
			public const int to = 0x7f0b0008;
			public const int youStart = 0x7f0b0009;
			public const int connectionStatusAway = 0x7f0b000a;
			public const int connectionStatusBusy = 0x7f0b000b;
			public const int connectionStatusIdle = 0x7f0b000c;
			public const int connectionStatusInvisible = 0x7f0b000d;
			public const int connectionStatusOffline = 0x7f0b000e;
			public const int connectionStatusOnline = 0x7f0b000f;
			public const int connectionStatusUnknown = 0x7f0b0010;
			public const int dateToday = 0x7f0b0011;
			public const int dateYesterday = 0x7f0b0012;
			public const int dateAgoSecondsSingular = 0x7f0b0013;
			public const int dateAgoSecondsPlural = 0x7f0b0014;
			public const int dateAgoMinutesSingular = 0x7f0b0015;
			public const int dateAgoMinutesPlural = 0x7f0b0016;
			public const int dateAgoHoursSingular = 0x7f0b0017;
			public const int dateAgoHoursPlural = 0x7f0b0018;
			public const int dateAgoDaysPlural = 0x7f0b0019;
			public const int dateAgoMonthsSingular = 0x7f0b001a;
			public const int dateAgoMonthsPlural = 0x7f0b001b;
			public const int dateAgoYearsSingular = 0x7f0b001c;
			public const int dateAgoYearsPlural = 0x7f0b001d;
			public const int dateAgoYearsMax = 0x7f0b001e;
			public const int friendCallUser = 0x7f0b001f;
			public const int friendCallUserDeclined = 0x7f0b0020;
			public const int friendCallFriendDeclined = 0x7f0b0021;
			public const int groupCallUser = 0x7f0b0022;
			public const int groupCallUserDecline = 0x7f0b0023;
			public const int groupCallJoined = 0x7f0b0024;
			public const int groupCallLeft = 0x7f0b0025;
			public const int groupLeft = 0x7f0b0026;
			public const int applicationName = 0x7f0b0027;
			public const int friendSuggestionsTitle = 0x7f0b0028;
			public const int prefsTitle = 0x7f0b0029;
			public const int register = 0x7f0b002a;
			public const int AboutTitle = 0x7f0b002b;
			public const int BetaProgramTitle = 0x7f0b002c;
			public const int button_cancel = 0x7f0b002d;
			public const int button_logout = 0x7f0b002e;
			public const int CallNotFound_Message = 0x7f0b002f;
			public const int CallNotFound_Title = 0x7f0b0030;
			public const int cancel = 0x7f0b0031;
			public const int cant_connect_to_internet_message = 0x7f0b0032;
			public const int cant_connect_to_internet_title = 0x7f0b0033;
			public const int channel_access_lost_message = 0x7f0b0034;
			public const int channel_access_lost_title = 0x7f0b0035;
			public const int confirmPreferencesRestart = 0x7f0b0036;
			public const int ConnectionError = 0x7f0b0037;
			public const int contact_list_status_offline_format = 0x7f0b0038;
			public const int contact_list_status_playing_specified_game = 0x7f0b0039;
			public const int describe_the_issue_prompt = 0x7f0b003a;
			public const int describe_yourself = 0x7f0b003b;
			public const int drawer_item_terms = 0x7f0b003c;
			public const int editProfileErrorDescription = 0x7f0b003d;
			public const int editProfileErrorTitle = 0x7f0b003e;
			public const int error_message = 0x7f0b003f;
			public const int error_title = 0x7f0b0040;
			public const int errorAlertSimpleMessage = 0x7f0b0041;
			public const int errorAlertSimpleTitle = 0x7f0b0042;
			public const int ErrorAlertTitle = 0x7f0b0043;
			public const int ErrorCreatingGroup = 0x7f0b0044;
			public const int Favorites = 0x7f0b0045;
			public const int favorites = 0x7f0b0046;
			public const int feedback_confirmation = 0x7f0b0047;
			public const int feedback_error = 0x7f0b0048;
			public const int feedback_error_message_blank = 0x7f0b0049;
			public const int feedback_message_title = 0x7f0b004a;
			public const int force_download = 0x7f0b004b;
			public const int force_download_message = 0x7f0b004c;
			public const int force_download_title = 0x7f0b004d;
			public const int friend_confirmation_message = 0x7f0b004e;
			public const int friend_request_message = 0x7f0b004f;
			public const int friend_requests_error_message = 0x7f0b0050;
			public const int friend_requests_error_title = 0x7f0b0051;
			public const int friend_requests_pending_header = 0x7f0b0052;
			public const int friend_update_error_message = 0x7f0b0053;
			public const int friend_update_error_title = 0x7f0b0054;
			public const int FriendRequestConfirmed = 0x7f0b0055;
			public const int FriendRequestConfirmedDescription = 0x7f0b0056;
			public const int FriendRequestDeclined = 0x7f0b0057;
			public const int FriendRequestDeclinedDescription = 0x7f0b0058;
			public const int FriendRequestReceived = 0x7f0b0059;
			public const int FriendRequestReceivedDescription = 0x7f0b005a;
			public const int FriendRequestSent = 0x7f0b005b;
			public const int FriendRequestSentDescription = 0x7f0b005c;
			public const int friendship_error = 0x7f0b005d;
			public const int group_call_limit_warning_message = 0x7f0b005e;
			public const int group_call_limit_warning_positive_label = 0x7f0b005f;
			public const int group_mute_failed_message = 0x7f0b0060;
			public const int group_mute_failed_title = 0x7f0b0061;
			public const int incoming_call_accept = 0x7f0b0062;
			public const int incoming_call_message = 0x7f0b0063;
			public const int incoming_call_title = 0x7f0b0064;
			public const int JoinCallTitle = 0x7f0b0065;
			public const int login_authenticate = 0x7f0b0066;
			public const int login_failed_invalid_password = 0x7f0b0067;
			public const int login_failed_message = 0x7f0b0068;
			public const int login_failed_title = 0x7f0b0069;
			public const int login_failed_unknown_username = 0x7f0b006a;
			public const int login_links = 0x7f0b006b;
			public const int login_links_privacy = 0x7f0b006c;
			public const int logout_message = 0x7f0b006d;
			public const int LogoutTitle = 0x7f0b006e;
			public const int market = 0x7f0b006f;
			public const int menu_report_bug = 0x7f0b0070;
			public const int MnuRefresh = 0x7f0b0071;
			public const int more = 0x7f0b0072;
			public const int more2 = 0x7f0b0073;
			public const int new_version_message = 0x7f0b0074;
			public const int new_version_title = 0x7f0b0075;
			public const int Nickname = 0x7f0b0076;
			public const int NoGroupNameDescription = 0x7f0b0077;
			public const int NoGroupNameMessage = 0x7f0b0078;
			public const int NoGroupNameTitle = 0x7f0b0079;
			public const int ok = 0x7f0b007a;
			public const int oneFriend = 0x7f0b007b;
			public const int oneMember = 0x7f0b007c;
			public const int oneMutualFriend = 0x7f0b007d;
			public const int pluralFriends = 0x7f0b007e;
			public const int pluralMembers = 0x7f0b007f;
			public const int pluralMutualFriends = 0x7f0b0080;
			public const int PrivacyPolicy = 0x7f0b0081;
			public const int profile_contacts_failed_to_load = 0x7f0b0082;
			public const int profile_contacts_title = 0x7f0b0083;
			public const int profile_friends = 0x7f0b0084;
			public const int profile_friends_none = 0x7f0b0085;
			public const int profile_friends_single = 0x7f0b0086;
			public const int profile_load_failed_message = 0x7f0b0087;
			public const int profile_load_failed_title = 0x7f0b0088;
			public const int profile_mutual_friends = 0x7f0b0089;
			public const int profile_mutual_friends_none = 0x7f0b008a;
			public const int profile_mutual_friends_single = 0x7f0b008b;
			public const int profile_mutual_friends_title = 0x7f0b008c;
			public const int refresh_failed = 0x7f0b008d;
			public const int RegisterEmailError = 0x7f0b008e;
			public const int RegisterEmailInUse = 0x7f0b008f;
			public const int RegisterGenericError = 0x7f0b0090;
			public const int RegisterInvalidPasswordLength = 0x7f0b0091;
			public const int RegisterInvalidUsernameLength = 0x7f0b0092;
			public const int RegisterLegal = 0x7f0b0093;
			public const int RegisterPasswordMismatch = 0x7f0b0094;
			public const int RegisterSuccessMessage = 0x7f0b0095;
			public const int RegisterSuccessTitle = 0x7f0b0096;
			public const int RegisterUsernameError = 0x7f0b0097;
			public const int RemoveFriendTitle = 0x7f0b0098;
			public const int RemoveGroupTitle = 0x7f0b0099;
			public const int RenameEmptyError = 0x7f0b009a;
			public const int RenameFriendTitle = 0x7f0b009b;
			public const int RenameGroupTitle = 0x7f0b009c;
			public const int report_User_Success_Message = 0x7f0b009d;
			public const int report_User_Success_Title = 0x7f0b009e;
			public const int reporting_reason_option_1_text = 0x7f0b009f;
			public const int reporting_reason_option_2_text = 0x7f0b00a0;
			public const int reporting_reason_option_4_text = 0x7f0b00a1;
			public const int reporting_reason_option_5_text = 0x7f0b00a2;
			public const int request_friendship_title = 0x7f0b00a3;
			public const int restartAppTitle = 0x7f0b00a4;
			public const int searchResultFriendshipRequestGranted = 0x7f0b00a5;
			public const int searchResultFriendshipRequestSent = 0x7f0b00a6;
			public const int SendFeedback = 0x7f0b00a7;
			public const int SettingsTitle = 0x7f0b00a8;
			public const int SimpleMessage = 0x7f0b00a9;
			public const int TermsOfService = 0x7f0b00aa;
			public const int title_items_activity = 0x7f0b00ab;
			public const int title_items_friends = 0x7f0b00ac;
			public const int title_items_group = 0x7f0b00ad;
			public const int title_items_messages = 0x7f0b00ae;
			public const int title_items_other = 0x7f0b00af;
			public const int upload_image = 0x7f0b00b0;
			public const int user_not_found_message = 0x7f0b00b1;
			public const int you_are_no_common_games = 0x7f0b00b2;
			public const int you_are_one_common_games = 0x7f0b00b3;
			public const int you_are_one_common_games_question = 0x7f0b00b4;
			public const int you_are_two_common_games = 0x7f0b00b5;
			public const int you_are_two_common_games_question = 0x7f0b00b6;
			public const int zeroFriends = 0x7f0b00b7;
			public const int zeroMembers = 0x7f0b00b8;
			public const int zeroMutualFriends = 0x7f0b00b9;
			public const int snack_open = 0x7f0b00ba;
			public const int call_connecting = 0x7f0b00bb;
			public const int call_title = 0x7f0b00bc;
			public const int call_mute = 0x7f0b00bd;
			public const int call_unmute = 0x7f0b00be;
			public const int call_speaker = 0x7f0b00bf;
			public const int call_earpiece = 0x7f0b00c0;
			public const int call_pending_member = 0x7f0b00c1;
			public const int call_add_friend = 0x7f0b00c2;
			public const int call_hang_up = 0x7f0b00c3;
			public const int incoming_call_decline = 0x7f0b00c4;
		}

		public partial class Menu
		{
			public const int ChatMenu = 0x7f0c0000;
			public const int EditProfileScreenMenu = 0x7f0c0001;
			public const int FriendProfileMenu = 0x7f0c0002;
			public const int GroupProfileMenu = 0x7f0c0003;
			public const int Menu_CurrentUserProfile = 0x7f0c0004;
			public const int Menu_FriendProfile = 0x7f0c0005;
			public const int ProfileLongPressForFriends = 0x7f0c0006;
			public const int ProfileLongPressForNonFriends = 0x7f0c0007;
			public const int done_cancel_menu = 0x7f0c0008;
			public const int friends_contact_list = 0x7f0c0009;
			public const int groups_list_menu = 0x7f0c000a;
			public const int groups_menu = 0x7f0c000b;
			public const int single_list_search = 0x7f0c000c;
		}

		public partial class Style
		{
			public const int DialogFragmentNotitle = 0x7f0d0000;
			public const int Theme_Dalvoza_Dialog = 0x7f0d0001;
			public const int Theme_Dratavo = 0x7f0d0002;
			public const int Theme_Dratavo_Dialog = 0x7f0d0003;
		}

		public partial class Styleable
		{
			public static int[] CustomFonts = new int[] { 0x7f010001 };
			public const int CustomFonts_otherFont = 0;
		}
	}
}
