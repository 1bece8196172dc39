/*
 * Android-bound DateTime helpers that format times for display in the current language culture,
 * showing a time for today and a day label otherwise. They also measure elapsed time against
 * device UTC or server time and convert to and from Unix epoch milliseconds. Local-time conversion
 * falls back to the input when ToLocalTime throws.
 */
using Android.Text.Format;
using System;

namespace Common
{
	public static class DateExtensions
	{
		public static bool IsSystem12hrTimeFormat( this DateTime time )
		{
			bool style = true;

			// Device settings can override Culture settings
			style = !DateFormat.Is24HourFormat( Android.App.Application.Context );
			return style;
		}

		public static string ToFriendlyString( this DateTime time )
		{
			if( time.ToLocalTimeEx().Date != DateTime.Now.Date ) {
				return time.ToFriendlyDate();
			} else {
				return time.ToFriendlyTime();
			}
		}

		public static string ToFriendlyDate( this DateTime time )
		{
			// Today gives the localized dateToday string in upper case, and more than seven days
			// ago gives the short date pattern. Anything else, including future dates, gives the
			// weekday name: five days ago gives that day's name.
			var day = time.ToLocalTimeEx().Date == DateTime.Now.Date ? AndroidLocalizationHelper.GetStringResourceByName( "dateToday" ).ToUpperInvariant() :
				DateTime.Now.Subtract( time.ToLocalTimeEx() ).TotalDays > 7 ? time.ToLocalTimeEx().ToString( "d", Language.CurrentCulture ) : Language.CurrentCulture.DateTimeFormat.GetDayName( time.ToLocalTimeEx().DayOfWeek );
			return day;
		}

		public static string ToFriendlyTime( this DateTime time )
		{
			return IsSystem12hrTimeFormat( time ) ? time.ToLocalTimeEx().ToString( "t", Language.CurrentCulture ) : time.ToLocalTimeEx().ToString( "HH:mm", Language.CurrentCulture );
		}

		public static TimeSpan TimeSince( this DateTime fromDate )
		{
			var nowDate = DateTime.UtcNow;
			// Future dates give zero rather than a negative span; Kind is ignored, so a local
			// fromDate is measured as if it were UTC.
			return ( fromDate < nowDate ) ? new TimeSpan( nowDate.Ticks - fromDate.Ticks ) : TimeSpan.Zero;
		}

		public static TimeSpan ServerTimeSince( this DateTime fromDate )
		{
			var nowDate = Radium.ServerTime;
			return ( fromDate < nowDate ) ? new TimeSpan( nowDate.Ticks - fromDate.Ticks ) : TimeSpan.Zero;
		}

		public static DateTime ToLocalTimeEx( this DateTime dateTime )
		{
			try {
				return dateTime.ToLocalTime();
			} catch( Exception ) {
				return dateTime;
			}
		}

		public static long ToEpochMilliseconds( this DateTime value )
		{
			// Kind is ignored, so a local time counts as UTC; fractions of a millisecond are
			// truncated.
			return (long)( value - UnixEpoch ).TotalMilliseconds;
		}

		public static long SafeToEpochMilliseconds( this DateTime value )
		{
			// Dates before 1970 give 0 instead of a negative count.
			return ( value < UnixEpoch ) ? 0 : ToEpochMilliseconds( value );
		}

		public static DateTime FromEpochMilliconds( this long value )
		{
			return UnixEpoch.AddMilliseconds( value );
		}

		private readonly static DateTime UnixEpoch = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );
	}
}
