/*
 * Gives each derived test class its own server on AppServiceTests.Port, a new temporary data
 * folder and a Phone started on both, plus helpers that run screen commands and wait for
 * conditions on the screen or the server. The field initializers run before the constructor body,
 * so the server and the folder already exist when Phone.Start reads them.
 * ConfigurationManager.Initialize runs only after the phone has started. Dispose undoes this in
 * reverse order: it closes the phone, stops reconnecting, logs out if a session exists and waits
 * for the disconnect, and only then stops the server and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Common;
using Dratavo.Device;
using Dratavo.StubServer;
using Xunit;

namespace Dratavo.Tests
{
    /// <summary>A fresh stand-in server and data folder with the app started on the device, for tests that drive the screens.</summary>
    public abstract class ScreenSession : IDisposable
    {
        protected readonly StubServer.StubServer server = StubServer.StubServer.Start(AppServiceTests.Port);
        protected readonly string data = Directory.CreateTempSubdirectory("dratavo-").FullName;
        protected readonly Phone phone;

        protected ScreenSession() { phone = Phone.Start(data, server.ConfigurationJson); ConfigurationManager.Initialize(); }

        public void Dispose()
        {
            phone.Close();
            Radium.NetworkService.StopReconnecting();
            if (Radium.LoginService.ClientServiceSession != null) Radium.Logout();
            // The client must be disconnected before the server is disposed and the data folder is
            // deleted.
            phone.Until(() => !Radium.IsConnected);
            server.Dispose();
            Directory.Delete(data, true);
        }

        /// <summary>
        /// phone.Run returns null for a command that succeeds. The first non-null result fails the
        /// test with the command, the error and the current screen, and the remaining commands are
        /// not run.
        /// </summary>
        protected void Run(params string[] commands) { foreach (var c in commands) { var e = phone.Run(c); Assert.True(e == null, c + ": " + e + " on\n" + phone.Screen()); } }
        protected string Alert => Phone.Ui(() => (Dialog.Open.LastOrDefault() as AlertDialog)?.Message);
        protected State St => server.State;
        /// <summary>
        /// Reuses the user with that name, or adds one whose password is secret1, the password
        /// SignIn types.
        /// </summary>
        protected User User(string name) => St.FindUser(name) ?? St.AddUser(name, "secret1", name + "@example.org");
        protected void Holds(Func<bool> done, string what) => Assert.True(phone.Until(done), what + ":\n" + phone.Screen());
        protected bool Row(string list, string text) => phone.Rows(list)?.Any(r => r.Contains(text)) == true;

        /// <summary>Signs in as name (made when new) on the login screen.</summary>
        protected User SignIn(string name)
        {
            var u = User(name);
            Run("type txt_username " + name, "type txt_password secret1", "tap btn_signin");
            Sees("MainActivity");
            return u;
        }

        protected void Sees(string activity) => Assert.True(phone.Until(() => ActivityStack.Current?.GetType().Name == activity), "not " + activity + ":\n" + phone.Screen());
    }
}
