// Stands in for the phone: starts the app on the Android stand-in, shows the screen as text and does what a finger does (tap, type, pick a row, tab, menu item or dialog button, back, open a link).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content.Res;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;

namespace Dratavo.Device
{
    public sealed class Phone
    {
        /// <summary>Exceptions the app's UI thread raised, oldest first.</summary>
        public static readonly List<string> Errors = new List<string>();
        static Phone() => Looper.UnhandledException += (s, e) => { lock (Errors) Errors.Add(e.ToString()); };
        int toasts = Toast.Shown.Count, snacks = Snackbar.Shown.Count, externals = ActivityStack.External.Count, notes = Errors.Count;

        /// <summary>Uses dataDir for the app's data (DRATAVO_DATA), seeds radium-configuration when given, routes the app's CDN host to the stand-in server at serverUrl when given, creates the app and starts its launcher activity.</summary>
        public static Phone Start(string dataDir, string configurationJson = null, string serverUrl = null)
        {
            if (serverUrl != null) CdnProxy.Use(serverUrl);
            Directory.CreateDirectory(dataDir);
            System.Environment.SetEnvironmentVariable("DRATAVO_DATA", Path.GetFullPath(dataDir));
            if (configurationJson != null) Common.FileManager.WriteKey("radium-configuration", configurationJson);
            var phone = new Phone();
            ActivityStack.Launch(typeof(Dalvoza.Android.BaseApp).Assembly);
            phone.Settle();
            return phone;
        }

        /// <summary>Turns the phone off: every activity and dialog closes.</summary>
        public void Close()
        {
            Looper.MainLooper.Invoke(() => { ContextMenu.Current?.Dismiss(); foreach (var a in ActivityStack.Activities.Reverse()) a.Finish(); });
            Until(() => ActivityStack.Activities.Count == 0);
            Looper.MainLooper.WaitIdle(TimeSpan.FromSeconds(5));
        }

        /// <summary>The text of the shown view with this id name, or null.</summary>
        public string Text(string id) => Ui(() => (Find(id) as TextView)?.Text);

        public static T Ui<T>(Func<T> f) => Looper.MainLooper.Invoke(f);

        /// <summary>Waits until the UI thread is idle and the screen stays the same for a moment (at most ms).</summary>
        public void Settle(int ms = 8000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(ms);
            string last = null; var since = DateTime.UtcNow;
            while (DateTime.UtcNow < end)
            {
                Looper.MainLooper.WaitIdle(TimeSpan.FromSeconds(2));
                var now = Ui(() => Render(false));
                if (now != last) { last = now; since = DateTime.UtcNow; }
                else if (DateTime.UtcNow - since > TimeSpan.FromMilliseconds(400)) return;
                Thread.Sleep(50);
            }
        }

        /// <summary>Waits until done() holds on the UI thread (at most ms); false when it never did.</summary>
        public bool Until(Func<bool> done, int ms = 10000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(ms);
            while (!Ui(done)) { if (DateTime.UtcNow > end) return false; Thread.Sleep(30); }
            return true;
        }

        public static string IdName(View v) => v.Id == -1 ? null : Resources.NameOf("Id", v.Id)
            ?? typeof(Android.Resource.Id).GetFields().FirstOrDefault(f => f.IsLiteral && (int)f.GetRawConstantValue() == v.Id)?.Name.ToLowerInvariant();

        /// <summary>What the user sees on top: the top dialog's tree, else the current activity's.</summary>
        public static View Top => Dialog.Open.LastOrDefault()?.ContentView ?? ActivityStack.Current?.ContentRoot;

        /// <summary>The shown view with this id name (not inside list rows), on the top dialog first, then the activity.</summary>
        public static View Find(string id) => new[] { Dialog.Open.LastOrDefault()?.ContentView, ActivityStack.Current?.ContentRoot }
            .Where(r => r != null).SelectMany(Shown).Where(v => v.IsShown).Concat(ActionViews.SelectMany(Shown)).FirstOrDefault(v => string.Equals(IdName(v), id, StringComparison.OrdinalIgnoreCase));

        /// <summary>The action views expanded in the current activity's action bar (a search field), which the phone shows above the content.</summary>
        static IEnumerable<View> ActionViews => ActivityStack.Current?.OptionsMenu.VisibleItems.Where(i => i.IsActionViewExpanded).Select(i => i.ActionView) ?? Enumerable.Empty<View>();

        /// <summary>The snackbars showing on the current activity's window.</summary>
        static IEnumerable<Snackbar> Snacks => Snackbar.Shown.Where(s => s.IsShown && s.View.RootView == ActivityStack.Current?.ContentRoot);

        /// <summary>Runs one command line; returns what went wrong, or null.</summary>
        public string Run(string line)
        {
            var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            var arg = parts.Length > 1 ? parts[1] : "";
            string result;
            try { result = Ui(() => Do(parts[0].ToLowerInvariant(), arg)); }
            catch (Exception e) { result = e.GetType().Name + ": " + e.Message; }
            if (parts[0] != "show") Settle();
            return result;
        }

        static string Do(string command, string arg)
        {
            var words = arg.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            View Need(string id) => Find(id) ?? throw new ArgumentException("no view " + id + " on screen");
            int N(int i) => int.Parse(words[i]);
            switch (command)
            {
                case "show": return null;
                case "back": ActivityStack.Back(); return null;
                case "home": ActivityStack.Home(); return null;
                case "notification": NotificationManager.Device.Tap(N(0)); return null;
                case "swipe": NotificationManager.Device.Swipe(N(0)); return null;
                case "open": // a link tapped in another app: ACTION_VIEW to the app's activity whose filter takes its scheme (and host), else to the phone's other apps
                    var view = new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(arg)).AddFlags(Android.Content.ActivityFlags.NewTask);
                    var target = typeof(Dalvoza.Android.BaseApp).Assembly.GetTypes().FirstOrDefault(t => t.GetCustomAttributes(typeof(IntentFilterAttribute), false).Cast<IntentFilterAttribute>().Any(f => f.Actions.Contains(view.Action)
                        && string.Equals(f.DataScheme, view.Data.Scheme, StringComparison.OrdinalIgnoreCase) && (f.DataHost == null || string.Equals(f.DataHost, view.Data.Host, StringComparison.OrdinalIgnoreCase))));
                    Application.Context.StartActivity(target == null ? view : view.SetClass(Application.Context, target));
                    return target == null ? "no activity of the app opens " + arg : null;
                case "tap":
                    var w = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries); // tap <id>, or tap <list> <row> <id> for a view in a list row
                    var v = w.Length < 3 ? Need(arg) : Shown(((AdapterView)Need(w[0])).GetChildAt(int.Parse(w[1])) ?? throw new ArgumentException("no row " + w[1])).FirstOrDefault(x => string.Equals(IdName(x), w[2], StringComparison.OrdinalIgnoreCase)) ?? throw new ArgumentException("no view " + w[2] + " in the row");
                    return v.Tap() ? null : "nothing happened";
                case "longtap": return Need(arg).LongTap() ? null : "nothing happened";
                case "type":
                    var t = (TextView)Need(words[0]);
                    if (!(t.IsShown || ActionViews.Contains(t.RootView)) || !t.Enabled) return "not enabled";
                    t.RequestFocus();
                    t.Text = words.Length > 1 ? words[1] : "";
                    return null;
                case "row": return ((AdapterView)Need(words[0])).TapRow(N(1)) ? null : "no such row";
                case "longrow": return ((AdapterView)Need(words[0])).LongTapRow(N(1)) ? null : "no such row";
                case "tab":
                    var tabs = ActivityStack.Current.ContentRoot.Descendants().OfType<TabLayout>().FirstOrDefault(v => v.IsShown) ?? throw new ArgumentException("no tabs");
                    tabs.GetTabAt(N(0)).Select();
                    return null;
                case "menu":
                    bool Is(IMenuItem i) => string.Equals(i.Title, arg, StringComparison.OrdinalIgnoreCase) || string.Equals(Resources.NameOf("Id", i.ItemId), arg, StringComparison.OrdinalIgnoreCase);
                    if (ContextMenu.Current is ContextMenu cm)
                        return cm.VisibleItems.FirstOrDefault(Is) is IMenuItem c ? (cm.Pick(c) ? null : "not handled") : "no item " + arg;
                    if (arg.Equals("up", StringComparison.OrdinalIgnoreCase)) return ActivityStack.Current.SelectHome() ? null : "not handled";
                    var menu = ActivityStack.Current.OptionsMenu;
                    return menu.VisibleItems.FirstOrDefault(Is) is IMenuItem m ? (ActivityStack.Current.SelectOptionsItem(m) ? null : "not handled") : "no item " + arg;
                case "button":
                    var b = Top?.Descendants().OfType<Button>().FirstOrDefault(v => v.IsShown && string.Equals(v.Text, arg, StringComparison.OrdinalIgnoreCase));
                    if (b != null) return b.Tap() ? null : "nothing happened";
                    var bar = Snacks.LastOrDefault(s => string.Equals(s.ActionText, arg, StringComparison.OrdinalIgnoreCase)) ?? throw new ArgumentException("no button " + arg);
                    bar.PressAction();
                    return null;
                case "pick": // the picker the app started answers with a file of the data folder
                    var file = new Java.IO.File(Path.Combine(System.Environment.GetEnvironmentVariable("DRATAVO_DATA"), arg));
                    if (!file.Exists()) return "no file " + arg;
                    return ActivityStack.Answer(Result.Ok, new Android.Content.Intent().SetData(Android.Net.Uri.FromFile(file))) ? null : "no picker open";
                case "link": // link <id> <text>: a tap on the link with that text in a text view that lets its links be tapped
                    var lt = (TextView)Need(words[0]);
                    var link = lt.MovementMethod is Android.Text.Method.LinkMovementMethod && lt.TextFormatted is Android.Text.SpannableString ls
                        ? ls.Spans.FirstOrDefault(x => x.what is Android.Text.Style.URLSpan && lt.Text[x.start..x.end] == words.ElementAtOrDefault(1)).what as Android.Text.Style.URLSpan : null;
                    if (link == null) return "no link " + arg;
                    link.OnClick(lt);
                    return null;
                default: return "commands: type <id> <text>, tap <id>, tap <list> <row> <id>, longtap <id>, row <list> <n>, longrow <list> <n>, tab <n>, menu <title|id|up>, button <text>, pick <file>, link <id> <text>, back, home, notification <id>, swipe <id>, open <url>, show, quit";
            }
        }

        /// <summary>The screen as text (on the UI thread): the activity, its shown views, tabs, menu, dialogs, and what was shown since the last look.</summary>
        public string Screen() => Ui(() => Render(true));

        string Render(bool news)
        {
            var sb = new StringBuilder();
            var a = ActivityStack.Current;
            var title = (a as Android.Support.V7.App.AppCompatActivity)?.SupportActionBar.Title ?? a?.Title;
            sb.AppendLine("== " + (a?.ToString() ?? "(no activity)") + (string.IsNullOrEmpty(title) ? "" : " \"" + title + "\"") + " ==");
            if (a != null) Tree(sb, a.ContentRoot, "  ");
            if (a != null && news)
                try { var items = a.OptionsMenu.VisibleItems.Select(i => i.Title).ToList(); if (items.Count > 0) sb.AppendLine("  menu: " + string.Join(" | ", items)); }
                catch (Exception e) { sb.AppendLine("  menu: " + e.Message); }
            if (a != null && news) foreach (var v in ActionViews) Tree(sb, v, "  ");
            if (ContextMenu.Current is ContextMenu cm) sb.AppendLine("-- context menu: " + string.Join(" | ", cm.VisibleItems.Select(i => i.Title)));
            foreach (var d in Dialog.Open) { sb.AppendLine("-- dialog " + d); if (d.ContentView != null) Tree(sb, d.ContentView, "  "); }
            foreach (var s in Snacks) sb.AppendLine("-- snackbar: " + s);
            if (!news) return sb.ToString();
            var t = Toast.Shown.ToList(); foreach (var x in t.Skip(toasts)) sb.AppendLine("-- toast: " + x); toasts = t.Count;
            var sn = Snackbar.Shown; foreach (var x in sn.Skip(snacks).Where(s => !s.IsShown)) sb.AppendLine("-- snackbar: " + x); snacks = sn.Count;
            List<Android.Content.Intent> ex; lock (ActivityStack.External) ex = ActivityStack.External.ToList(); // what the phone's other apps opened: a browser for a web link
            foreach (var i in ex.Skip(externals)) sb.AppendLine(i.Action == Android.Content.Intent.ActionView && i.Data?.Scheme?.StartsWith("http") == true ? "-- browser: " + i.Data : "-- intent: " + i.Action + (i.Data != null ? " " + i.Data : ""));
            externals = ex.Count;
            foreach (var (id, n) in NotificationManager.Device.Shown) sb.AppendLine("-- notification " + id + ": " + n);
            lock (Errors) { foreach (var e in Errors.Skip(notes)) sb.AppendLine("!! " + e.Split('\n')[0]); notes = Errors.Count; }
            return sb.ToString();
        }

        static void Tree(StringBuilder sb, View root, string indent)
        {
            foreach (var v in Shown(root))
            {
                var line = Describe(v);
                if (line != null) sb.AppendLine(indent + line);
                if (v is TabLayout tl) sb.AppendLine(indent + "  tabs: " + string.Join(" ", tl.Tabs.Select(x => (string.IsNullOrEmpty(x.Text) ? Resources.NameOf("Drawable", x.Icon) : x.Text) is var n && x.IsSelected ? "*" + n + "*" : "[" + n + "]")));
                if (v is AdapterView list)
                    for (int i = 0; i < list.ChildCount; i++)
                        sb.AppendLine(indent + "  [" + i + "] " + Row(list.GetChildAt(i)));
            }
        }

        // The shown views under root, depth first, not entering list rows (an expanded action view is outside the window: the phone's action bar shows it).
        static IEnumerable<View> Shown(View root)
        {
            if (root.Visibility != ViewStates.Visible) yield break;
            yield return root;
            if (root is ViewGroup g && !(root is AdapterView))
                for (int i = 0; i < g.ChildCount; i++)
                    if (g.GetChildAt(i) is View c && (c.IsShown || !c.IsAttachedToWindow))
                        foreach (var d in Shown(c)) yield return d;
        }

        /// <summary>The rows of the shown list with this id name, each as its shown texts ("id=text | …").</summary>
        public string[] Rows(string listId) => Ui(() => Find(listId) is AdapterView l ? Enumerable.Range(0, l.ChildCount).Select(i => Row(l.GetChildAt(i))).ToArray() : null);

        static string Row(View row) => string.Join(" | ", Shown(row).Select(v => v switch
        {
            CompoundButton c => (c.Checked ? "[x] " : "[ ] ") + c.Text,
            TextView t when t.Text.Length > 0 => (IdName(t) is string n ? n + "=" : "") + Shows(t),
            ImageView i when i.ImageSource != null => (IdName(i) is string n ? n + "=" : "") + "<" + i.ImageSource + ">",
            _ => null,
        }).Where(x => x != null));

        // The text with each image span shown as <image file>.
        static string Shows(TextView t) => (t.TextFormatted as Android.Text.SpannableString)?.Spans.Where(x => x.what is Android.Text.Style.DynamicDrawableSpan).OrderByDescending(x => x.start)
            .Aggregate(t.Text, (s, x) => s[..x.start] + "<" + Path.GetFileName(((Android.Text.Style.DynamicDrawableSpan)x.what).Drawable?.ToString()) + ">" + s[x.end..]) ?? t.Text;

        static string Describe(View v)
        {
            var id = IdName(v);
            var state = new List<string>();
            if (!v.Enabled) state.Add("disabled");
            if (v is CompoundButton c) state.Add(c.Checked ? "checked" : "unchecked");
            string text = v is TextView t ? (t.Text.Length > 0 ? "\"" + (t.IsPassword ? new string('*', t.Text.Length) : Shows(t)) + "\"" : t is EditText && t.Hint != null ? "(" + t.Hint + ")" : null) : null;
            if (v is ImageView iv && iv.ImageSource != null && id != null) text = "<" + iv.ImageSource + ">";
            if (v is AdapterView l) text = l.Count + " rows";
            if (text == null && (id == null || (v is ViewGroup && !(v is TabLayout)) || (v is ImageView && !v.Clickable))) return null;
            return $"{id ?? "-",-26} {v.GetType().Name,-20} {text} {string.Join(" ", state)}".TrimEnd();
        }
    }
}
