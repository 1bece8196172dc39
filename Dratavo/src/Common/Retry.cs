/*
 * Repeats an action up to retryCount times with a fixed sleep after each unsuccessful try. One
 * form rethrows all collected exceptions together; the boolean form reports errors and returns
 * false.
 */
using Dratavo.Logging;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Common
{
	public static class Retry
	{
		public static void Do( Action action, TimeSpan retryInterval, int retryCount = 3 )
		{
			// Wraps the action so it reuses the generic retry loop.
			Do<object>( () =>
			{
				action();
				return null;
			}, retryInterval, retryCount );
		}

		public static T Do<T>( Func<T> action, TimeSpan retryInterval, int retryCount = 3 )
		{
			var exceptions = new List<Exception>();

			for( int retry = 0; retry < retryCount; retry++ )
			{
				try {
					return action();
				} catch( Exception ex ) {
					exceptions.Add( ex );
					// The sleep also follows the final failure, before the throw.
					Thread.Sleep( retryInterval );
				}
			}

			// With retryCount 0 or less, the loop never runs and an AggregateException with no
			// inner exceptions is thrown.
			throw new AggregateException( exceptions );
		}

		public static bool Do<T>( Func<bool> action, TimeSpan retryInterval, int retryCount = 3 )
		{
			for( int retry = 0; retry < retryCount; retry++ )
			{
				try {
					if( action() ) {
						return true;
					}
				} catch( Exception ex ) {
					Radium.LogAndReportError( "An error occurred while retrying: " + action, ex );
				}
				// A try that returns false or throws is followed by the sleep.
				Thread.Sleep( retryInterval );
			}
			return false;
		}
	}
}
