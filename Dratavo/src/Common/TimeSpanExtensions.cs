/*
 * Turns a TimeSpan into a localized "time ago" phrase and supports only the past tense. Threshold
 * checks on the absolute total seconds pick a string resource. Counts inside the phrase come from
 * the span's components or from whole days. The first threshold reached wins, so the checks run
 * from shortest to longest.
 */
using System;
using Android.App;

namespace Common
{
	public static class TimeSpanExtensions
	{
		public static string ToFriendlyString( this TimeSpan ts, TimeTense tense = TimeTense.Past )
		{
			if( tense != TimeTense.Past ) {
				throw new NotImplementedException();
			}

			// delta measures the whole span; the component values below hold only their own field,
			// e.g. 5h40m has Minutes 40, not 340.
			double delta = Math.Abs( ts.TotalSeconds );
			int deltaSeconds = Math.Abs( ts.Seconds );
			int deltaMinutes = Math.Abs( ts.Minutes );
			int deltaHours = Math.Abs( ts.Hours );
			int deltaDays = Math.Abs( ts.Days );

			if( delta < 60 ) {
				return ts.Seconds == 1 ? AndroidLocalizationHelper.GetStringResourceByName( "dateAgoSecondsSingular" ) :
					AndroidLocalizationHelper.GetStringResourceByNameFormatted( "dateAgoSecondsPlural", deltaSeconds );
			}

			if( delta < 2 * 60 ) {
				return AndroidLocalizationHelper.GetStringResourceByName( "dateAgoMinutesSingular" );
			}

			// Covers 2 to 44 minutes.
			if( delta < 45 * 60 ) {
				return AndroidLocalizationHelper.GetStringResourceByNameFormatted( "dateAgoMinutesPlural", deltaMinutes );
			}

			// Spans of 45 to 89 minutes all read as one hour.
			if( delta < 90 * 60 ) {
				return AndroidLocalizationHelper.GetStringResourceByName( "dateAgoHoursSingular" );
			}

			if( delta < 24 * 60 * 60 ) {
				// Rounds on the minute component, e.g. 5h40m has 40 > 30 and reads as 6 hours.
				return AndroidLocalizationHelper.GetStringResourceByNameFormatted( "dateAgoHoursPlural", deltaMinutes > 30 ? deltaHours+1 : deltaHours );
			}

			if( delta < 48 * 60 * 60 ) {
				return AndroidLocalizationHelper.GetStringResourceByName( "dateYesterday" );
			}

			if( delta < 30 * 24 * 60 * 60 ) {
				// Covers 2 to 29 days.
				return AndroidLocalizationHelper.GetStringResourceByNameFormatted( "dateAgoDaysPlural", deltaDays );
			}

			if( delta < 12 * 30 * 24 * 60 * 60 ) {
				// Months are whole 30-day blocks, e.g. 75 days gives floor(2.5) = 2.
				int months = Convert.ToInt32( Math.Floor( deltaDays / 30D ) );
				return months <= 1 ? AndroidLocalizationHelper.GetStringResourceByName( "dateAgoMonthsSingular" ) :
					AndroidLocalizationHelper.GetStringResourceByNameFormatted( "dateAgoMonthsPlural", months );
			} else {
				// Reached from 360 days on; years are whole 365-day blocks, so 360 to 364 days
				// give 0.
				int years = Convert.ToInt32( Math.Floor( deltaDays / 365D ) );
				if( years > 1 ) {
					return AndroidLocalizationHelper.GetStringResourceByName( "dateAgoYearsMax" );
				} else {
					return years <= 1 ? AndroidLocalizationHelper.GetStringResourceByName( "dateAgoYearsSingular" ) :
						AndroidLocalizationHelper.GetStringResourceByNameFormatted( "dateAgoYearsPlural", years );
				}
			}
		}
	}
}
