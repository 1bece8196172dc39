/*
 * Checks the precompiled NotificationContractsSerializer against a protobuf-net RuntimeTypeModel
 * built from the contract attributes. Each contract type the precompiled model defines is given
 * non-default values with Fill, written by one model and read back by the other in both
 * directions, and compared as JSON. The asserted counts of contract types per assembly and of
 * enums fix the set of types the precompiled model covers, so adding or removing one fails until
 * the count changes. Further tests send a contract through ContractSerializer.Model, and check
 * that unmapped enum values and undefined types fail.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Dratavo.Friends.Enums;
using Dratavo.Friends.NotificationContracts;
using Dratavo.SocketMessages;
using Dratavo.Voice.Contracts;
using ProtoBuf;
using ProtoBuf.Meta;
using Xunit;

namespace Dratavo.Tests
{
    /// <summary>
    /// Another test here replaces the global ContractSerializer.Model. Sharing this collection
    /// keeps the other tests that depend on it from running at the same time.
    /// </summary>
    [Collection("ContractSerializer")]
    public class SerializerTests
    {
        private static readonly TypeModel Precompiled = new NotificationContractsSerializer();
        private static readonly TypeModel Runtime = RuntimeTypeModel.Create();

        private static byte[] Write(TypeModel model, object value)
        {
            var stream = new MemoryStream();
            model.Serialize(stream, value);
            return stream.ToArray();
        }

        /// <summary>
        /// Passing null as the value makes Deserialize create a new instance of the given type.
        /// </summary>
        private static object Read(TypeModel model, byte[] data, Type type) => model.Deserialize(new MemoryStream(data), null, type);

        /// <summary>
        /// Serializes by the runtime type, so whole object graphs, including arrays and lists
        /// without value equality, compare as strings.
        /// </summary>
        private static string Json(object value) => JsonSerializer.Serialize(value, value.GetType());

        // A value of the type with every member set: nested messages, arrays, lists and dictionaries hold filled items,
        // enums take their last (non-default) member, DateTime and Guid non-default values.
        private static object Fill(Type type)
        {
            if (type == typeof(string)) return "text";
            if (type == typeof(byte[])) return new byte[] { 1, 2, 3 };
            // A nullable member gets a value of its underlying type, so it is never left null.
            if (Nullable.GetUnderlyingType(type) != null) return Fill(Nullable.GetUnderlyingType(type));
            // The last member is chosen so the value differs from the enum's default.
            if (type.IsEnum) return Enum.GetValues(type).Cast<object>().Last();
            if (type == typeof(Guid)) return Guid.NewGuid();
            if (type == typeof(DateTime)) return new DateTime(2020, 1, 2, 3, 4, 5);
            if (type == typeof(bool)) return true;
            // Gives the number 7 converted to whichever numeric primitive is asked for, for
            // example 7L for long or 7f for float.
            if (type.IsPrimitive) return Convert.ChangeType(7, type);
            if (type.IsArray)
            {
                var array = Array.CreateInstance(type.GetElementType(), 2);
                array.SetValue(Fill(type.GetElementType()), 0);
                array.SetValue(Fill(type.GetElementType()), 1);
                return array;
            }
            // Requires a public parameterless constructor. Dictionaries get one filled key and
            // value, and lists get one filled item, with their types taken from the generic
            // arguments.
            var value = Activator.CreateInstance(type);
            var args = type.IsGenericType ? type.GetGenericArguments() : null;
            if (value is IDictionary map) map[Fill(args[0])] = Fill(args[1]);
            else if (value is IList list) list.Add(Fill(args[0]));
            else
                foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite))
                    property.SetValue(value, Fill(property.PropertyType));
            return value;
        }

        private static void ReadBackBothWays(object value)
        {
            var type = value.GetType();
            // Precompiled then runtime, and runtime then precompiled: both results must serialize
            // to the same JSON as the original.
            Assert.Equal(Json(value), Json(Read(Runtime, Write(Precompiled, value), type)));
            Assert.Equal(Json(value), Json(Read(Precompiled, Write(Runtime, value), type)));
        }

        private static void ContractsOfAssemblyReadBackBothWays(Type sample, int count)
        {
            // Enums are left out because they are checked as bare values in another test.
            // IsDefined keeps only the types that the precompiled model maps.
            var types = sample.Assembly.GetTypes().Where(t => !t.IsEnum && Precompiled.IsDefined(t)).ToList();
            Assert.Equal(count, types.Count);
            foreach (var type in types)
                ReadBackBothWays(Fill(type));
        }

        [Fact]
        public void FriendsNotificationContractsReadBackEqualThroughTheRuntimeModel()
        {
            ContractsOfAssemblyReadBackBothWays(typeof(GroupChangeNotification), 41);
        }

        [Fact]
        public void SocketMessagesReadBackEqualThroughTheRuntimeModel()
        {
            ContractsOfAssemblyReadBackBothWays(typeof(Handshake), 3);
        }

        [Fact]
        public void VoiceContractsReadBackEqualThroughTheRuntimeModel()
        {
            ContractsOfAssemblyReadBackBothWays(typeof(JoinSessionResponse), 22);
        }

        [Fact]
        public void EnumsAndKeyValuePairsReadBackEqualThroughTheRuntimeModel()
        {
            // The three sample types choose the assemblies to search. Distinct drops an enum that
            // would be found twice if two samples share an assembly.
            var enums = new[] { typeof(GroupRole), typeof(JoinSessionStatus), typeof(System.Security.Authentication.CipherAlgorithmType) }
                .SelectMany(t => t.Assembly.GetTypes().Where(e => e.IsEnum && Precompiled.IsDefined(e))).Distinct().ToList();
            Assert.Equal(18, enums.Count);
            foreach (var value in enums.SelectMany(e => Enum.GetValues(e).Cast<object>()))
                ReadBackBothWays(value);
            ReadBackBothWays(new KeyValuePair<GroupPermissions, int>(GroupPermissions.BanUsers, 3));
            ReadBackBothWays(new KeyValuePair<GroupRole, string>(GroupRole.Leader, "Chief"));
        }

        [Fact]
        public void AContractSentWithThePrecompiledModelIsReadBackFromItsMessage()
        {
            // The global model is saved and restored in finally, so a failure here cannot leave
            // the other tests in the collection using the precompiled model.
            var previous = ContractSerializer.Model;
            try
            {
                ContractSerializer.Model = new NotificationContractsSerializer();
                var sent = (GroupChangeNotification)Fill(typeof(GroupChangeNotification));
                // The argument 5 becomes the client ID in the header, as the socket tests show for
                // ToMessage(42).
                var message = sent.ToMessage(5);
                Assert.Equal(Contract<GroupChangeNotification>.MessageType, message.Header.MessageType);
                Assert.Equal(Json(sent), Json(GroupChangeNotification.FromMessage(message)));
            }
            finally
            {
                ContractSerializer.Model = previous;
            }
        }

        [Fact]
        public void EnumValuesOutsideTheMappingAndUnknownKeysFail()
        {
            // An enum value that the precompiled model does not map throws on write instead of
            // being written as its number.
            Assert.Throws<ProtoException>(() => Write(Precompiled, new FriendshipStatusNotification { Status = (FriendshipStatus)9 }));
            // Field 1 (varint) = 9: no FriendshipStatus has that wire number.
            Assert.Throws<ProtoException>(() => Read(Precompiled, new byte[] { 0x08, 9 }, typeof(FriendshipStatusNotification)));
            Assert.Throws<ProtoException>(() => Read(Precompiled, new byte[] { 0x08, 150, 1 }, typeof(GroupRole)));

            // A type without a key is not expected; a key without a type writes nothing and reads null.
            Assert.False(Precompiled.IsDefined(typeof(TransmitRequest)));
            // An undefined type fails with InvalidOperationException, not ProtoException.
            Assert.Throws<InvalidOperationException>(() => Write(Precompiled, new TransmitRequest()));
            var stream = new MemoryStream();
            using (var writer = ProtoWriter.Create(stream, Precompiled, null))
                Call("Serialize", typeof(ProtoWriter), writer);
            Assert.Equal(0, stream.Length);
            using (var reader = ProtoReader.Create(new MemoryStream(new byte[] { 0x08, 1 }), Precompiled, null))
                Assert.Null(Call("Deserialize", typeof(ProtoReader), reader));
        }

        /// <summary>
        /// Uses reflection to call TypeModel's non-public instance Serialize or Deserialize
        /// overload that takes (int, object, writer or reader). The call runs on the precompiled
        /// model with a fixed key and a null value.
        /// </summary>
        private static object Call(string name, Type io, object arg) =>
            typeof(TypeModel).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(int), typeof(object), io }, null)
                .Invoke(Precompiled, new object[] { 86, null, arg });
    }
}
