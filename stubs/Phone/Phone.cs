// Stand-in for the phone: it hosts App2.App on its main loop, prints the page on top as text and
// takes touches as one command a line (see the README). Alerts and action sheets print their
// question and buttons; the next line is the answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public class Phone
    {
        readonly MainLoop loop = new MainLoop();
        readonly List<object> prompts = new List<object>();
        Application app;

        /// <summary>Starts the server stand-in on loopback, points the app at it, and opens the app with the properties kept in dataFile.</summary>
        public Phone(string dataFile)
        {
            BizBillingApp.Utils.ServerPath.Link = TaskServer.StubServer.Start("http://127.0.0.1:0").GetAwaiter().GetResult();
            Device.PlatformServices = new PlatformServices(loop);
            Device.Info = new PhoneDeviceInfo();
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
            DependencyService.RegisterSingleton<IDeserializer>(new Storage(dataFile));
            // A real platform shows alerts and action sheets as dialogs; here they only queue in
            // prompts. The awaiting DisplayAlert or DisplayActionSheet stays unfinished until
            // Answer sets its result.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => prompts.Add(args));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) => prompts.Add(args));
            OnLoop(() => { app = new App2.App(); app.SendStart(); });
        }

        public Application App => app;

        /// <summary>Runs one input line (a command, or the answer to the alert on screen) and gives back the screen once the app is idle.</summary>
        public string Run(string line)
        {
            string complaint = null;
            OnLoop(() => complaint = Answer(line) ? null : prompts.Count > 0 ? "answer the alert first" : Command(line));
            return (complaint != null ? complaint + "\n" : "") + Screen();
        }

        /// <summary>The app goes to sleep, which saves its properties.</summary>
        public void Quit() => OnLoop(() => app.SendSleep());

        void OnLoop(Action action)
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(loop);
            loop.Thread = Thread.CurrentThread;
            try
            {
                loop.Post(_ => action(), null);
                // Idle: the queue is empty and no handler runs but those waiting for an answer.
                while (true)
                {
                    if (loop.RunOne(TimeSpan.Zero))
                        continue;
                    // On a device, renderers set IsPlatformEnabled; here every page reachable from
                    // MainPage gets it, with no renderer behind it.
                    foreach (var page in Pages())
                        page.IsPlatformEnabled = true;
                    if (loop.IsEmpty && loop.Operations <= prompts.Count)
                        break;
                    // Unlike a device's main loop, this one stops waiting after 20 seconds without
                    // a callback, and the screen is shown as it stands.
                    if (!loop.RunOne(TimeSpan.FromSeconds(20)))
                        break;
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        IEnumerable<Page> Pages()
        {
            var pages = new List<Page>();
            void Add(Page page)
            {
                if (page == null || pages.Contains(page))
                    return;
                pages.Add(page);
                if (page is MasterDetailPage md) { Add(md.Master); Add(md.Detail); }
                if (page is NavigationPage nav) foreach (var p in nav.Navigation.NavigationStack) Add(p);
            }
            Add(app?.MainPage);
            foreach (var modal in app?.MainPage?.Navigation.ModalStack ?? new List<Page>())
                Add(modal);
            return pages;
        }

        public Page Top()
        {
            var page = app.MainPage?.Navigation.ModalStack.LastOrDefault() ?? app.MainPage;
            while (true)
            {
                if (page is MasterDetailPage md) page = md.IsPresented ? md.Master : md.Detail;
                else if (page is NavigationPage nav) page = nav.CurrentPage;
                else return page;
            }
        }

        bool Answer(string line)
        {
            if (prompts.Count == 0)
                return false;
            if (prompts[0] is AlertArguments alert)
            {
                if (line != alert.Accept && line != alert.Cancel)
                    return false;
                prompts.RemoveAt(0);
                alert.SetResult(line == alert.Accept);
            }
            else
            {
                var sheet = (ActionSheetArguments)prompts[0];
                if (line != sheet.Cancel && line != sheet.Destruction && !sheet.Buttons.Contains(line))
                    return false;
                prompts.RemoveAt(0);
                sheet.SetResult(line);
            }
            return true;
        }

        /// <summary>Carries out one touch; gives back a complaint, or null.</summary>
        string Command(string line)
        {
            string[] words = line.Trim().Split(' ', 3);
            string verb = words[0], name = words.Length > 1 ? words[1] : "", rest = line.Trim().Length > verb.Length ? line.Trim().Substring(verb.Length + 1) : "";
            string text = words.Length > 2 ? words[2] : "";
            var page = Top();
            var named = Names(page);
            Element Named(string n) => named.FirstOrDefault(p => p.Value == n).Key;
            switch (verb)
            {
                case "type" when Named(name) is InputView input:
                    input.Text = text;
                    return null;
                case "pick" when Named(name) is Picker picker:
                    int index = picker.Items.IndexOf(text);
                    if (index < 0 && !int.TryParse(text, out index))
                        return "no item " + text + " in " + name;
                    picker.SelectedIndex = index;
                    return null;
                case "pick" when Named(name) is DatePicker datePicker:
                    datePicker.Date = DateTime.Parse(text);
                    return null;
                case "click":
                    var button = Visible(page).OfType<Button>().FirstOrDefault(b => b.Text == rest);
                    if (button != null) { button.SendClicked(); return null; }
                    var item = page.ToolbarItems.FirstOrDefault(t => t.Text == rest || (t.IconImageSource as FileImageSource)?.File == rest);
                    if (item != null) { ((IMenuItemController)item).Activate(); return null; }
                    return "no button " + rest;
                case "tap":
                    foreach (var view in Visible(page).OfType<View>())
                    {
                        var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                        if (tap != null && (named.GetValueOrDefault(view) == rest || Visible(view).OfType<Label>().Any(l => Text(l) == rest)))
                        {
                            tap.SendTapped(view);
                            return null;
                        }
                    }
                    return "nothing to tap holds " + rest;
                case "row" when Named(name) is ListView list && int.TryParse(text, out int row) && Rows(list) is var rows && row < rows.Count:
                    list.NotifyRowTapped(row, rows[row]);
                    return null;
                case "check" when Named(name) is CheckBox box:
                    box.IsChecked = !box.IsChecked;
                    return null;
                case "check" when Named(name) is ListView list && int.TryParse(text, out int row) && Rows(list) is var rows && row < rows.Count:
                    var rowBox = Visible(((ViewCell)rows[row]).View).OfType<CheckBox>().First();
                    rowBox.IsChecked = !rowBox.IsChecked;
                    return null;
                case "refresh" when Named(name) is ListView list:
                    list.SendRefreshing();
                    return null;
                case "menu" when app.MainPage is MasterDetailPage md:
                    md.IsPresented = true;
                    return null;
                case "up":
                    if (app.MainPage.Navigation.ModalStack.Count > 0) app.MainPage.Navigation.PopModalAsync();
                    else page.Navigation.PopAsync();
                    return null;
                case "back":
                    app.MainPage.SendBackButtonPressed();
                    return null;
                default:
                    return "can't do: " + line;
            }
        }

        static Dictionary<Element, string> Names(Page page)
        {
            var names = new Dictionary<Element, string>();
            foreach (var field in page.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (field.GetValue(page) is Element element && !names.ContainsKey(element))
                    names[element] = field.Name;
            return names;
        }

        /// <summary>The element and its visible descendants, in order; a ListView's rows are not among them.</summary>
        static IEnumerable<Element> Visible(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                yield break;
            if (element is ListView list && list.Header is Element header)
                foreach (var e in Visible(header))
                    yield return e;
            yield return element;
            if (element is ListView)
                yield break;
            foreach (var child in ((IElementController)element).LogicalChildren)
                foreach (var e in Visible(child))
                    yield return e;
        }

        static IList<Cell> Rows(ListView list) => Enumerable.Range(0, list.TemplatedItems.Count).Select(i => list.TemplatedItems[i]).ToList();

        static string Text(Label label) => label.Text ?? label.FormattedText?.ToString();

        /// <summary>The page on top and its visible elements, one a line, and any alert waiting for an answer.</summary>
        public string Screen()
        {
            var page = Top();
            var names = Names(page);
            var screen = new StringBuilder();
            screen.AppendLine("== " + page.GetType().Name + ": " + page.Title);
            string Name(Element e) => names.TryGetValue(e, out var n) ? n + " " : "";
            foreach (var element in Visible(page))
            {
                switch (element)
                {
                    case Label label: screen.AppendLine(Name(label) + "label: " + Text(label)); break;
                    case Entry entry: screen.AppendLine(Name(entry) + "entry: " + entry.Text + (string.IsNullOrEmpty(entry.Text) ? "(" + entry.Placeholder + ")" : "")); break;
                    case Editor editor: screen.AppendLine(Name(editor) + "editor: " + editor.Text + (string.IsNullOrEmpty(editor.Text) ? "(" + editor.Placeholder + ")" : "")); break;
                    case Picker picker: screen.AppendLine(Name(picker) + "picker: " + string.Join(" | ", picker.Items.Select((item, i) => i == picker.SelectedIndex ? "*" + item : item))); break;
                    case DatePicker date: screen.AppendLine(Name(date) + "date: " + date.Date.ToString("yyyy-MM-dd")); break;
                    case Button button: screen.AppendLine(Name(button) + "button: [" + button.Text + "]"); break;
                    case CheckBox box: screen.AppendLine(Name(box) + "check: " + (box.IsChecked ? "[x] " : "[ ] ") + (box as Syncfusion.XForms.Buttons.SfCheckBox)?.Text); break;
                    case Syncfusion.SfImageEditor.XForms.SfImageEditor editor: screen.AppendLine(Name(editor) + "image editor: " + (editor.Source as FileImageSource)?.File); break;
                    case Image image when names.ContainsKey(image): screen.AppendLine(Name(image) + "image: " + (image.Source as FileImageSource)?.File); break;
                    case ListView list:
                        screen.AppendLine(Name(list) + "list:");
                        var rows = Rows(list);
                        for (int i = 0; i < rows.Count; i++)
                            screen.AppendLine("  " + i + ": " + string.Join(" | ", Visible(((ViewCell)rows[i]).View).Select(e => e is Label l ? Text(l) : e is CheckBox c ? (c.IsChecked ? "[x]" : "[ ]") : null).Where(t => !string.IsNullOrEmpty(t))));
                        break;
                }
            }
            foreach (var item in page.ToolbarItems)
                screen.AppendLine("toolbar: [" + (item.Text ?? (item.IconImageSource as FileImageSource)?.File) + "]");
            if (prompts.FirstOrDefault() is AlertArguments alert)
                screen.AppendLine("ALERT " + alert.Title + ": " + alert.Message + " [" + string.Join("/", new[] { alert.Accept, alert.Cancel }.Where(b => b != null)) + "]");
            if (prompts.FirstOrDefault() is ActionSheetArguments sheet)
                screen.AppendLine("ACTION SHEET " + sheet.Title + " [" + string.Join("/", sheet.Buttons.Append(sheet.Destruction).Append(sheet.Cancel).Where(b => b != null)) + "]");
            return screen.ToString();
        }
    }
}
