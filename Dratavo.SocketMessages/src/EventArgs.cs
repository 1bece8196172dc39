using System;

namespace Dratavo.SocketMessages
{
	/// <summary>
	/// Variable-length event arguments.
	/// </summary>
	/// <typeparam name="T">The first object type to be included as an event argument.</typeparam>
	public class EventArgs<T> : EventArgs
	{
		/// <summary>
		/// The first object being passed in the event.
		/// </summary>
		public T Value;

		/// <summary>
		/// Instantiates a new <see cref="EventArgs{T}" /> object with the provided arguments.
		/// </summary>
		/// <param name="value">The first object to be passed in the event.</param>
		public EventArgs(T value)
		{
			Value = value;
		}
	}

	/// <summary>
	/// Variable-length event arguments.
	/// </summary>
	/// <typeparam name="TA">The first object type to be included as an event argument.</typeparam>
	/// <typeparam name="TB">The second object type to be included as an event argument.</typeparam>
	public class EventArgs<TA, TB> : EventArgs
	{
		/// <summary>
		/// The first object being passed in the event.
		/// </summary>
		public TA Value1;

		/// <summary>
		/// The second object being passed in the event.
		/// </summary>
		public TB Value2;

		/// <summary>
		/// Instantiates a new <see cref="EventArgs{TA,TB}" /> object with the provided arguments.
		/// </summary>
		/// <param name="value1">The first object to be passed in the event.</param>
		/// <param name="value2">The second object to be passed in the event.</param>
		public EventArgs(TA value1, TB value2)
		{
			Value1 = value1;
			Value2 = value2;
		}
	}

	/// <summary>
	/// Variable-length event arguments.
	/// </summary>
	/// <typeparam name="TA">The first object type to be included as an event argument.</typeparam>
	/// <typeparam name="TB">The second object type to be included as an event argument.</typeparam>
	/// <typeparam name="TC">The third object type to be included as an event argument.</typeparam>
	public class EventArgs<TA, TB, TC> : EventArgs
	{
		/// <summary>
		/// The first object being passed in the event.
		/// </summary>
		public TA Value1;

		/// <summary>
		/// The second object being passed in the event.
		/// </summary>
		public TB Value2;

		/// <summary>
		/// The third object being passed in the event.
		/// </summary>
		public TC Value3;

		/// <summary>
		/// Instantiates a new <see cref="EventArgs{TA,TB,TC}" /> object with the provided arguments.
		/// </summary>
		/// <param name="value1">The first object to be passed in the event.</param>
		/// <param name="value2">The second object to be passed in the event.</param>
		/// <param name="value3">The third object to be passed in the event.</param>
		public EventArgs(TA value1, TB value2, TC value3)
		{
			Value1 = value1;
			Value2 = value2;
			Value3 = value3;
		}
	}
}
