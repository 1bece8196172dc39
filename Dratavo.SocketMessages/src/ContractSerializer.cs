using System.IO;
using ProtoBuf.Meta;

namespace Dratavo.SocketMessages
{
	/// <summary>
	/// Serializes and deserializes Contract objects into byte arrays.
	/// </summary>
	public sealed class ContractSerializer
	{
		private static TypeModel _model;

		/// <summary>
		/// Executes an empty serialization/deserialziation cycle on the provided type to avoid an initial performance hit.
		/// </summary>
		/// <typeparam name="T">The type to prepare the serializer for.</typeparam>
		public static void PrepareSerializer<T>()
		{
			ProtoBuf.Serializer.PrepareSerializer<T>();
		}

		/// <summary>
		/// Serializes an object to the provided <see cref="Stream" />.
		/// </summary>
		/// <typeparam name="T">The type of the object being serialized.</typeparam>
		/// <param name="destination">A <see cref="Stream" /> to receive the serialized object.</param>
		/// <param name="instance">The object to be serialized.</param>
		public static void Serialize<T>(Stream destination, T instance)
		{
			if (instance != null)
			{
				Model.Serialize(destination, instance);
			}
		}

		/// <summary>
		/// Deserializes an object of type <typeparamref name="T" /> from the provided <see cref="Stream" />.
		/// </summary>
		/// <typeparam name="T">The type of the object being deserialized.</typeparam>
		/// <param name="source">A <see cref="Stream" /> to provide the serialized object.</param>
		/// <returns>The deserialized object.</returns>
		public static T Deserialize<T>(Stream source)
		{
			return (T)Model.Deserialize(source, null, typeof(T));
		}

		/// <summary>
		/// Gets or sets the <see cref="TypeModel" /> used by the serializer.
		/// </summary>
		public static TypeModel Model
		{
			get
			{
				TypeModel model = ContractSerializer._model;

				if (model == null)
				{
					model = ProtoBuf.Meta.RuntimeTypeModel.Default;
				}

				return model;
			}
			set
			{
				ContractSerializer._model = value;
			}
		}
	}
}
