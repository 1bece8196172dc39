// Stands in for the push service (GCM): a user with no open notification connection gets a message, a group message, a friend request or a confirmation pushed to the device ids the user's sessions registered; each device takes its pushes by a long poll of /push/{deviceID}.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Dratavo.StubServer
{
    public partial class Notifications
    {
        // PushNotificationType, the push's "type" as GcmService reads it.
        public const int PushMessage = 0, PushGroupMessage = 1, PushFriendRequest = 2, PushFriendConfirmation = 3;
        readonly ConcurrentDictionary<string, Channel<Dictionary<string, string>>> devices = new ConcurrentDictionary<string, Channel<Dictionary<string, string>>>();
        Channel<Dictionary<string, string>> Device(string id) => devices.GetOrAdd(id, _ => Channel.CreateUnbounded<Dictionary<string, string>>());

        /// <summary>Unless the user is connected, pushes the type and the extras GcmNotificationHelper reads (all strings, as GCM carries them): from a friend, or in a group.</summary>
        public void ToDevices(int userID, int type, User from, long timestamp, string message = null, Group group = null)
        {
            if (IsOnline(userID)) return;
            var extras = group == null
                ? new Dictionary<string, string> { ["friendId"] = from.ID.ToString(), ["username"] = from.Username, ["avatarUrl"] = from.AvatarUrl }
                : new Dictionary<string, string> { ["groupID"] = group.ID.ToString(), ["groupTitle"] = group.Title };
            extras["type"] = type.ToString(); extras["timestamp"] = timestamp.ToString();
            if (message != null) extras["message"] = message;
            List<string> ids;
            lock (state.Lock) ids = state.Sessions.Values.Where(s => s.UserID == userID && !string.IsNullOrEmpty(s.DeviceID)).Select(s => s.DeviceID).Distinct().ToList();
            foreach (var id in ids) Device(id).Writer.TryWrite(extras);
        }

        /// <summary>A device's long poll: answers the pushes waiting for its id as a JSON array, waiting up to 20 s for one (an empty array when none came).</summary>
        public async Task Poll(HttpContext ctx, string deviceID)
        {
            var queue = Device(deviceID).Reader;
            using var wait = CancellationTokenSource.CreateLinkedTokenSource(ctx.RequestAborted, ctx.RequestServices.GetRequiredService<IHostApplicationLifetime>().ApplicationStopping);
            wait.CancelAfter(20000);
            try { await queue.WaitToReadAsync(wait.Token); } catch (OperationCanceledException) { }
            var pushed = new List<Dictionary<string, string>>();
            while (!ctx.RequestAborted.IsCancellationRequested && queue.TryRead(out var p)) pushed.Add(p);
            await Http.Json(ctx, pushed);
        }
    }
}
