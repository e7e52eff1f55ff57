// Stand-in for the phone: it starts the app as MainActivity does, shows the current page as
// numbered lines of text (the renderers' part) and takes the user's taps and typing as commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using DaldaZa.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DaldaZa.Host
{
    using View = Xamarin.Forms.View;

    /// <summary>
    /// The folder of the local database, as the Android head's IConfig gives it.
    /// </summary>
    public class Config : IConfig
    {
        public Config(string directoryDB) => DirectoryDB = directoryDB;
        public string DirectoryDB { get; }
    }

    public class Phone
    {
        static readonly PropertyInfo platformEnabled =
            typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        static readonly MethodInfo sendTapped =
            typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        static Phone current;

        readonly Func<string> readLine;
        readonly TextWriter output;
        readonly MainThread main = new MainThread();
        readonly Queue<object> dialogs = new Queue<object>();
        readonly List<object> shown = new List<object>();
        readonly HashSet<Label> captions = new HashSet<Label>();
        object asked;
        readonly Dictionary<WebView, WebViewSource> webAddresses = new Dictionary<WebView, WebViewSource>();

        /// <summary>
        /// Longest wait for the app to settle after a command (a server call, an animation).
        /// </summary>
        public int SettleMilliseconds { get; set; } = 20000;

        public Phone(Func<string> readLine, TextWriter output)
        {
            this.readLine = readLine;
            this.output = output;
        }

        #region Start
        /// <summary>
        /// Installs the platform, opens the app on the database in config's folder and starts it.
        /// </summary>
        public void Start(IConfig config)
        {
            current = this;
            main.Thread = Thread.CurrentThread;
            HostPlatform.Install(new HostPlatform(main, uri => output.WriteLine($">> navegador: {uri}")));
            MessagingCenter.Unsubscribe<Page, AlertArguments>(typeof(Phone), Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(typeof(Phone), Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<Page, PromptArguments>(typeof(Phone), Page.PromptSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Phone), Page.AlertSignalName, (p, a) => current.dialogs.Enqueue(a));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(typeof(Phone), Page.ActionSheetSignalName, (p, a) => current.dialogs.Enqueue(a));
            MessagingCenter.Subscribe<Page, PromptArguments>(typeof(Phone), Page.PromptSignalName, (p, a) => current.dialogs.Enqueue(a));
            OnMainThread(() =>
            {
                var app = new App(Path.Combine(config.DirectoryDB, "DaldaZa.db3"));
                app.SendStart();
            });
        }
        #endregion

        #region Input
        /// <summary>
        /// Reads commands until the input ends or says quit; after each one the screen is shown.
        /// </summary>
        public void Run()
        {
            // A dialog still open is answered first, then the screen is shown.
            OnMainThread(() => { });
            OnMainThread(Show);
            string line;
            while ((line = readLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                if (line == "quit")
                {
                    return;
                }
                output.WriteLine($"> {line}");
                OnMainThread(() => Execute(line));
                OnMainThread(Show);
            }
        }

        void Execute(string line)
        {
            var parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            object target = null;
            if (parts.Length > 1 && int.TryParse(parts[1], out int n))
            {
                target = n >= 1 && n <= shown.Count ? shown[n - 1] : null;
            }
            var rest = parts.Length > 2 ? parts[2] : "";
            try
            {
                switch (parts[0])
                {
                    case "show":
                        return;
                    case "back":
                        Back();
                        return;
                    case "tap":
                        Tap(target ?? throw new ArgumentException("número fuera de la pantalla"));
                        return;
                    case "type":
                        Type(target ?? throw new ArgumentException("número fuera de la pantalla"), rest);
                        return;
                    case "pick":
                        ((Picker)target).SelectedIndex = int.Parse(rest);
                        return;
                    case "date":
                        ((DatePicker)target).Date = DateTime.ParseExact(rest, "yyyy-MM-dd", null);
                        return;
                    default:
                        output.WriteLine("?? comandos: show, type N texto, tap N, pick N i, date N aaaa-mm-dd, back, quit");
                        return;
                }
            }
            catch (Exception ex) when (!(ex is TargetInvocationException))
            {
                output.WriteLine($"?? {ex.Message}");
            }
        }

        void Back()
        {
            var modals = Application.Current.MainPage.Navigation.ModalStack;
            if (modals.Count > 0)
            {
                var top = modals[modals.Count - 1];
                if (!top.SendBackButtonPressed())
                {
                    Application.Current.MainPage.Navigation.PopModalAsync();
                }
                return;
            }
            // On a phone, a back press that the main page does not handle falls through to the
            // activity, which closes by default; here the result of SendBackButtonPressed is
            // ignored, so the app stays on the same page.
            Application.Current.MainPage.SendBackButtonPressed();
        }

        void Tap(object target)
        {
            switch (target)
            {
                case Button button:
                    if (button.IsEnabled)
                    {
                        ((IButtonController)button).SendClicked();
                    }
                    break;
                case Switch toggle:
                    toggle.IsToggled = !toggle.IsToggled;
                    break;
                case CheckBox check:
                    check.IsChecked = !check.IsChecked;
                    break;
                case SearchBar search:
                    ((ISearchBarController)search).OnSearchButtonPressed();
                    break;
                case MenuItem item:
                    ((IMenuItemController)item).Activate();
                    break;
                case Tab tab:
                    tab.Parent.CurrentPage = tab.Page;
                    break;
                case FlyoutPage flyout:
                    flyout.IsPresented = !flyout.IsPresented;
                    break;
                case Row row:
                    if (row.List.IsGroupingEnabled)
                    {
                        row.List.NotifyRowTapped(row.Group, row.Index, row.Cell);
                    }
                    else
                    {
                        row.List.NotifyRowTapped(row.Index, row.Cell);
                    }
                    break;
                case View view:
                    foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                    {
                        sendTapped.Invoke(tap, new object[] { view });
                    }
                    break;
            }
        }

        void Type(object target, string text)
        {
            switch (target)
            {
                case InputView input:
                    input.Text = text;
                    break;
                case TimePicker time:
                    time.Time = TimeSpan.Parse(text);
                    break;
                default:
                    throw new ArgumentException("no se puede escribir ahí");
            }
        }
        #endregion

        #region Main thread
        /// <summary>
        /// Runs an action on the phone's main thread and waits until the app has settled: no
        /// work queued, no async method of the app still running, or a dialog that needs an answer.
        /// Dialogs are answered from the input as they come.
        /// </summary>
        void OnMainThread(Action action)
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(main);
            try
            {
                main.Post(action);
                while (true)
                {
                    Settle();
                    if (dialogs.Count == 0)
                    {
                        return;
                    }
                    if (!Answer(dialogs.Peek()))
                    {
                        return;
                    }
                    dialogs.Dequeue();
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        void Settle()
        {
            var deadline = Environment.TickCount64 + SettleMilliseconds;
            while (Environment.TickCount64 < deadline)
            {
                while (main.TryTake(out var work, 0))
                {
                    RunSafely(work);
                }
                SyncPlatform();
                if (dialogs.Count > 0)
                {
                    return;
                }
                var wait = main.Running == 0 ? 60 : (int)Math.Max(1, deadline - Environment.TickCount64);
                if (main.TryTake(out var next, wait))
                {
                    RunSafely(next);
                    continue;
                }
                if (main.Running == 0)
                {
                    return;
                }
            }
        }

        void RunSafely(Action work)
        {
            try
            {
                work();
            }
            catch (Exception ex)
            {
                // On the phone an unhandled exception closes the app; here it is shown and the
                // session goes on.
                output.WriteLine($"!! {ex.GetType().Name}: {ex.Message}");
                if (Environment.GetEnvironmentVariable("DALDAZA_TRACE") != null)
                {
                    output.WriteLine(ex);
                }
            }
        }

        /// <summary>
        /// What the renderers do for the pages on screen: they are marked as shown (so their
        /// alerts and navigation complete) and each web view loads its address.
        /// </summary>
        void SyncPlatform()
        {
            var app = Application.Current;
            if (app?.MainPage == null)
            {
                return;
            }
            foreach (var page in Pages(app.MainPage).Concat(app.MainPage.Navigation.ModalStack.SelectMany(Pages)))
            {
                if (!(bool)platformEnabled.GetValue(page))
                {
                    platformEnabled.SetValue(page, true);
                }
                if (page is ContentPage content)
                {
                    foreach (var web in Descendants(content.Content).OfType<WebView>())
                    {
                        Load(web);
                    }
                }
            }
        }

        void Load(WebView web)
        {
            var url = (web.Source as UrlWebViewSource)?.Url;
            if (url == null || (webAddresses.TryGetValue(web, out var seen) && seen == web.Source))
            {
                return;
            }
            webAddresses[web] = web.Source;
            // A hidden web view loads too (its request is the job): each load is printed.
            output.WriteLine($">> web: {url}");
            IWebViewController controller = web;
            // A phone's web view only loads when no Navigating handler sets Cancel, and then it
            // fetches the page; this sends Navigated with Success right after Navigating whatever
            // the handler set, and nothing is fetched. A source that is not a UrlWebViewSource
            // never reaches here, so it is never loaded or reported.
            controller.SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, web.Source, url));
            controller.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, web.Source, url, WebNavigationResult.Success));
        }

        static IEnumerable<Page> Pages(Page page)
        {
            yield return page;
            IEnumerable<Page> children = page is FlyoutPage flyout ? new[] { flyout.Flyout, flyout.Detail }
                : page is NavigationPage navigation ? ((INavigationPageController)navigation).Pages
                : page is TabbedPage tabs ? tabs.Children
                : Enumerable.Empty<Page>();
            foreach (var child in children.Where(c => c != null))
            {
                foreach (var p in Pages(child))
                {
                    yield return p;
                }
            }
        }

        static IEnumerable<Element> Descendants(Element element)
        {
            if (element == null)
            {
                yield break;
            }
            yield return element;
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                foreach (var d in Descendants(child))
                {
                    yield return d;
                }
            }
        }
        #endregion

        #region Dialogs
        /// <summary>
        /// Shows a dialog and answers it with the next input line: a button's text or number for
        /// alerts and action sheets, the text itself for a prompt (an empty line cancels). False
        /// when the input has ended.
        /// </summary>
        bool Answer(object dialog)
        {
            var again = dialog == asked;
            asked = dialog;
            string[] buttons;
            switch (dialog)
            {
                case AlertArguments alert:
                    buttons = new[] { alert.Accept, alert.Cancel }.Where(b => b != null).ToArray();
                    Print(again, $"*** {alert.Title}: {alert.Message}");
                    break;
                case ActionSheetArguments sheet:
                    buttons = sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).Where(b => b != null).ToArray();
                    Print(again, $"*** {sheet.Title}");
                    break;
                default:
                    var prompt = (PromptArguments)dialog;
                    Print(again, $"*** {prompt.Title}: {prompt.Message} (escriba la respuesta; línea vacía = {prompt.Cancel})");
                    buttons = new string[0];
                    break;
            }
            for (int i = 0; i < buttons.Length; i++)
            {
                Print(again, $"    [{i + 1}] {buttons[i]}");
            }
            var line = readLine();
            if (line == null)
            {
                return false;
            }
            line = line.Trim();
            output.WriteLine($"> {line}");
            if (dialog is PromptArguments prompted)
            {
                prompted.SetResult(line.Length == 0 ? null : line);
                return true;
            }
            var choice = Array.FindIndex(buttons, b => string.Equals(b, line, StringComparison.OrdinalIgnoreCase));
            if (choice < 0 && int.TryParse(line.Replace("tap", "").Trim(), out int number))
            {
                choice = number - 1;
            }
            if (choice < 0 || choice >= buttons.Length)
            {
                choice = 0;
            }
            if (dialog is AlertArguments answered)
            {
                answered.SetResult(buttons[choice] == answered.Accept);
            }
            else
            {
                ((ActionSheetArguments)dialog).SetResult(buttons[choice]);
            }
            return true;
        }
        /// <summary>
        /// A dialog still waiting for its answer is printed once.
        /// </summary>
        void Print(bool again, string text)
        {
            if (!again)
            {
                output.WriteLine(text);
            }
        }
        #endregion

        #region Screen
        /// <summary>
        /// Prints the page on screen (the top popup when one is open), one numbered line per
        /// visible label, field, button, tab, menu item and list row.
        /// </summary>
        public void Show()
        {
            shown.Clear();
            captions.Clear();
            var app = Application.Current;
            var modals = app.MainPage.Navigation.ModalStack;
            var page = modals.Count > 0 ? modals[modals.Count - 1] : app.MainPage;
            output.WriteLine("------------------------------------------------------------");
            ShowPage(page, "");
            output.WriteLine("------------------------------------------------------------");
        }

        void Line(object target, string indent, string text)
        {
            if (target == null)
            {
                output.WriteLine($"{indent}     {text}");
                return;
            }
            shown.Add(target);
            output.WriteLine($"{indent}[{shown.Count,2}] {text}");
        }

        void ShowPage(Page page, string indent)
        {
            switch (page)
            {
                case FlyoutPage flyout:
                    Line(flyout, indent, flyout.IsPresented ? "menú lateral (cerrar)" : "menú lateral (abrir)");
                    ShowPage(flyout.IsPresented ? flyout.Flyout : flyout.Detail, indent);
                    return;
                case NavigationPage navigation:
                    ShowPage(navigation.CurrentPage, indent);
                    return;
                case TabbedPage tabs:
                    Title(tabs, indent);
                    foreach (var child in tabs.Children)
                    {
                        Line(new Tab(tabs, child), indent, $"pestaña: {child.Title}{(child == tabs.CurrentPage ? "  *" : "")}");
                    }
                    if (tabs.CurrentPage != null)
                    {
                        ShowPage(tabs.CurrentPage, indent + "  ");
                    }
                    return;
                default:
                    Title(page, indent);
                    if (page is ContentPage content)
                    {
                        ShowView(content.Content, indent);
                    }
                    return;
            }
        }

        void Title(Page page, string indent)
        {
            if (!string.IsNullOrEmpty(page.Title))
            {
                output.WriteLine($"{indent}== {page.Title} ==");
            }
            var titleView = NavigationPage.GetTitleView(page);
            if (titleView != null)
            {
                ShowView(titleView, indent);
            }
            foreach (var item in page.ToolbarItems)
            {
                Line(item, indent, $"menú: {item.Text}");
            }
        }

        void ShowView(View view, string indent)
        {
            if (view == null || !view.IsVisible)
            {
                return;
            }
            var tappable = view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
            switch (view)
            {
                case Label label:
                    var text = label.FormattedText?.ToString() ?? label.Text;
                    if (captions.Remove(label))
                    {
                        return;
                    }
                    if (tappable)
                    {
                        Line(label, indent, $"toque: {text}");
                    }
                    else if (!string.IsNullOrWhiteSpace(text))
                    {
                        Line(label, indent, text);
                    }
                    return;
                case Button button:
                    Line(button, indent, $"botón: {button.Text}{(button.IsEnabled ? "" : " (inactivo)")}");
                    return;
                case Entry entry:
                    Line(entry, indent, $"campo \"{entry.Placeholder}\": {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}");
                    return;
                case Editor editor:
                    Line(editor, indent, $"texto \"{editor.Placeholder}\": {editor.Text}");
                    return;
                case SearchBar search:
                    Line(search, indent, $"buscar \"{search.Placeholder}\": {search.Text}");
                    return;
                case Switch toggle:
                    Line(toggle, indent, $"interruptor: {(toggle.IsToggled ? "sí" : "no")}{(toggle.IsEnabled ? "" : " (inactivo)")}");
                    return;
                case CheckBox check:
                    Line(check, indent, $"casilla: {(check.IsChecked ? "sí" : "no")}");
                    return;
                case Picker picker:
                    ShowPicker(picker, indent);
                    return;
                case DatePicker date:
                    Line(date, indent, $"fecha: {date.Date:yyyy-MM-dd}");
                    return;
                case TimePicker time:
                    Line(time, indent, $"hora: {time.Time:hh\\:mm}");
                    return;
                case WebView web:
                    Line(null, indent, $"web: {(web.Source as UrlWebViewSource)?.Url}");
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning)
                    {
                        Line(null, indent, "(cargando...)");
                    }
                    return;
                case ListView list:
                    ShowList(list, indent);
                    return;
            }
            if (tappable)
            {
                Line(view, indent, $"toque: {Caption(view) ?? (view as Image)?.Source?.ToString() ?? view.GetType().Name}");
                indent += "  ";
            }
            switch (view)
            {
                case ScrollView scroll:
                    ShowView(scroll.Content, indent);
                    return;
                case ContentView contentView:
                    ShowView(contentView.Content, indent);
                    return;
                case Layout<View> layout:
                    foreach (var child in layout.Children.ToList())
                    {
                        ShowView(child, indent);
                    }
                    return;
            }
        }

        /// <summary>
        /// The first visible text inside a view, which names it; that label is not shown again.
        /// </summary>
        string Caption(Element view)
        {
            var label = Descendants(view).OfType<Label>().FirstOrDefault(l => l.IsVisible && !string.IsNullOrWhiteSpace(l.FormattedText?.ToString() ?? l.Text));
            if (label == null)
            {
                return null;
            }
            captions.Add(label);
            return label.FormattedText?.ToString() ?? label.Text;
        }

        void ShowPicker(Picker picker, string indent)
        {
            var items = ((IEnumerable)picker.ItemsSource ?? picker.Items).Cast<object>()
                .Select(i => picker.ItemDisplayBinding == null || picker.ItemsSource == null ? i?.ToString() : Display(picker, i)).ToList();
            var selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < items.Count ? items[picker.SelectedIndex] : "";
            Line(picker, indent, $"lista \"{picker.Title}\": {selected}{(picker.IsEnabled ? "" : " (inactiva)")}");
            output.WriteLine($"{indent}       opciones: {string.Join(" | ", items.Select((t, i) => $"{i}={t}"))}");
        }

        static string Display(Picker picker, object item)
        {
            var probe = new Label { BindingContext = item };
            var binding = (Binding)picker.ItemDisplayBinding;
            probe.SetBinding(Label.TextProperty, new Binding(binding.Path, binding.Mode, binding.Converter, binding.ConverterParameter, binding.StringFormat));
            return probe.Text;
        }

        void ShowList(ListView list, string indent)
        {
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (int g = 0; g < items.Count; g++)
                {
                    var group = items.GetGroup(g);
                    ShowCell(group.HeaderContent, indent);
                    for (int i = 0; i < group.Count; i++)
                    {
                        ShowRow(list, g, i, group[i], indent);
                    }
                }
                return;
            }
            for (int i = 0; i < items.Count; i++)
            {
                ShowRow(list, 0, i, items[i], indent);
            }
        }

        void ShowRow(ListView list, int group, int index, Cell cell, string indent)
        {
            Line(new Row(list, group, index, cell), indent, $"fila: {(cell is ViewCell viewCell && viewCell.View != null ? Caption(viewCell.View) : (cell as TextCell)?.Text)}");
            ShowCell(cell, indent + "  ");
            foreach (var action in cell.ContextActions)
            {
                Line(action, indent + "  ", $"menú: {action.Text}");
            }
        }

        void ShowCell(Cell cell, string indent)
        {
            switch (cell)
            {
                case ViewCell viewCell:
                    ShowView(viewCell.View, indent);
                    break;
                case TextCell textCell:
                    Line(null, indent, $"{textCell.Text} {textCell.Detail}".Trim());
                    break;
            }
        }

        class Tab
        {
            public Tab(TabbedPage parent, Page page)
            {
                Parent = parent;
                Page = page;
            }

            public TabbedPage Parent { get; }
            public Page Page { get; }
        }

        class Row
        {
            public Row(ListView list, int group, int index, Cell cell)
            {
                List = list;
                Group = group;
                Index = index;
                Cell = cell;
            }

            public ListView List { get; }
            public int Group { get; }
            public int Index { get; }
            public Cell Cell { get; }
        }
        #endregion
    }
}
