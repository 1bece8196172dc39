using System;
using Dratavo.Logging;
using Dratavo.SocketInterface;

namespace Dratavo.SocketMessages
{
	/// <summary>
	/// Handles dispatching a message as a contract.
	/// </summary>
	/// <typeparam name="T">The type of contract being dispatched.</typeparam>
	public class ContractDispatcher<T> : IContractDispatcher
		where T : Contract<T>, new()
	{
		private readonly Action<BaseSocketInterface, T> _callback;
		private readonly string _typeName;

		/// <inheritdoc />
		public string TypeName
		{
			get { return _typeName; }
		}

		/// <summary>
		/// Instantiates a new <see cref="ContractDispatcher{T}" /> object with the provided callback.
		/// </summary>
		/// <param name="callback">The method to be invoked when a contract has been parsed.</param>
		public ContractDispatcher(Action<BaseSocketInterface, T> callback)
		{
			_callback = callback;
			_typeName = typeof(T).Name;
		}

		/// <inheritdoc />
		public void Dispatch(BaseSocketInterface socketInterface, Message message)
		{
			T instance = default(T);
			try
			{
				if (Contract<T>.IsSerialized != message.Header.IsSerialized)
				{
					Logger.Debug("Contract message header serialization value does not match the contract definition.");
					return;
				}

				if (message.Header.IsSerialized)
				{
					instance = Contract<T>.FromMessage(message, socketInterface.EncryptionAlgorithm);
				}
				else
				{
					instance = new T();
					instance.ParseMessage(message);
				}

				if (!instance.Validate())
				{
					Logger.Debug("Failed to validate contract of type '" + this._typeName + "'");
					return;
				}
			}
			catch (ContractParserException e)
			{
				Logger.Debug(e, "Contract failed to parse from message of type '" + this._typeName + "'");
				return;
			}
			catch (Exception e)
			{
				Logger.Warn(e, "Failed to create contract from message of type '" + this._typeName + "'");
				return;
			}

			if (instance != null)
			{
				_callback(socketInterface, instance);
			}
		}
	}
}
