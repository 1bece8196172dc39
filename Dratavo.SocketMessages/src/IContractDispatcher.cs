using Dratavo.SocketInterface;

namespace Dratavo.SocketMessages
{
	/// <summary>
	/// Provides methods for dispatching a <see cref="Message" /> object.
	/// </summary>
	public interface IContractDispatcher
	{
		/// <summary>
		/// Gets the name of the class that this dispatcher handles.
		/// </summary>
		string TypeName { get; }

		/// <summary>
		/// Dispatches a <see cref="Message" /> instance.
		/// </summary>
		void Dispatch(BaseSocketInterface socketInterface, Message message);
	}
}
