using System;

namespace ValneRa
{
	/// <summary>
	/// Event data holding one value that handlers can read but not change.
	/// </summary>
	public class ReadOnlyEventArgs<T> : EventArgs
	{
		public ReadOnlyEventArgs(T value)
		{
			Value = value;
		}

		public T Value { get; }
	}

	public static class ReadOnlyEventArgsExtensions
	{
		/// <summary>
		/// Makes the event data for raising this handler: handler(this, handler.CreateArgs(value)).
		/// </summary>
		public static ReadOnlyEventArgs<T> CreateArgs<T>(this EventHandler<ReadOnlyEventArgs<T>> handler, T value)
		{
			return new ReadOnlyEventArgs<T>(value);
		}
	}
}
