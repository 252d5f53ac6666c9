// Stand-in for the phone's side of Xamarin.Forms: its one UI thread, the input it delivers and the screen it shows,
// described as text. The console host and the tests drive the app through it.
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    class Alert
    {
        public string Title, Message, Accept, Cancel;
        internal readonly TaskCompletionSource<bool> Answer = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
    }

    // The UI thread: the app is created and every input is delivered on it, and each continuation after an await comes back to it
    class UiThread : SynchronizationContext
    {
        // The tasks that the UI thread started (the app's database work, say) and the UI thread that started each, until they end
        static readonly Dictionary<int, UiThread> started = new Dictionary<int, UiThread>();
        static readonly TaskEvents taskEvents;

        readonly Queue<Action> queue = new Queue<Action>();
        int pending;      // work queued or running
        int operations;   // async void methods not ended
        int tasks;        // tasks started here and not ended
        Exception crash;
        internal Alert Alert;

        static UiThread()
        {
            taskEvents = new TaskEvents();
        }

        public UiThread()
        {
            new Thread(Loop) { IsBackground = true }.Start();
        }

        void Loop()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                Action work;
                lock (queue)
                {
                    while (queue.Count == 0)
                    {
                        Monitor.Wait(queue);
                    }
                    work = queue.Dequeue();
                }
                try
                {
                    work();
                }
                catch (Exception e)
                {
                    // Only the first exception is kept and the loop goes on, unlike the phone,
                    // where an unhandled exception on the UI thread ends the app; Run rethrows the
                    // kept one.
                    crash ??= e;
                }
                lock (queue)
                {
                    pending--;
                    Monitor.PulseAll(queue);
                }
            }
        }

        public override void Post(SendOrPostCallback callback, object state)
        {
            lock (queue)
            {
                queue.Enqueue(() => callback(state));
                pending++;
                Monitor.PulseAll(queue);
            }
        }

        public override void OperationStarted()
        {
            lock (queue)
            {
                operations++;
            }
        }

        public override void OperationCompleted()
        {
            lock (queue)
            {
                operations--;
                Monitor.PulseAll(queue);
            }
        }

        public override SynchronizationContext CreateCopy() => this;

        // Told by the runtime's task events
        class TaskEvents : EventListener
        {
            protected override void OnEventSourceCreated(EventSource source)
            {
                if (source.Name == "System.Threading.Tasks.TplEventSource")
                {
                    // TaskTransfer, Tasks and TaskStops: the events TaskScheduled (7) and TaskCompleted (9)
                    EnableEvents(source, EventLevel.Informational, (EventKeywords)0x43);
                }
            }

            protected override void OnEventWritten(EventWrittenEventArgs e)
            {
                UiThread ui;
                lock (started)
                {
                    int id = e.EventId == 7 || e.EventId == 9 ? (int)e.Payload[e.PayloadNames.IndexOf("TaskID")] : 0;
                    if (e.EventId == 7 && SynchronizationContext.Current is UiThread here)
                    {
                        started[id] = ui = here;
                    }
                    else if (e.EventId != 9 || !started.Remove(id, out ui))
                    {
                        return;
                    }
                }
                lock (ui.queue)
                {
                    ui.tasks += e.EventId == 7 ? 1 : -1;
                    Monitor.PulseAll(ui.queue);
                }
            }
        }

        // Runs the work on the UI thread, then waits until nothing is queued, every task started here has ended,
        // and every async void method has ended or waits on the open alert
        public void Run(Action work)
        {
            Post(_ => work(), null);
            lock (queue)
            {
                // An open alert leaves one async void method waiting on its answer, so one
                // operation is let through then: a tap handler that awaits DisplayAlert counts 1,
                // and Run returns with the alert on screen.
                while (pending > 0 || tasks > 0 || operations > (Alert != null ? 1 : 0))
                {
                    Monitor.Wait(queue);
                }
                Exception thrown = crash;
                crash = null;
                if (thrown != null)
                {
                    throw new InvalidOperationException("the app crashed: " + thrown.Message, thrown);
                }
            }
        }
    }

    public class Phone
    {
        readonly UiThread ui = new UiThread();
        Application app;

        // Starts the app and shows its first page
        public Phone(Func<Application> start)
        {
            ui.Run(() => app = start());
            ui.Run(() => Page.SendAppearing());
        }

        public Page Page => app.MainPage is NavigationPage navigation ? navigation.CurrentPage : app.MainPage;

        // Delivers one input line: tap NAME, swipe NAME left|right|up|down, type NAME TEXT, yes or no; returns an error line, or null
        public string Input(string line)
        {
            string[] words = line.Trim().Split(' ', 3);
            if (words[0] == "yes" || words[0] == "no")
            {
                Alert alert = ui.Alert;
                if (alert == null)
                {
                    return "error: no alert is open";
                }
                ui.Run(() =>
                {
                    ui.Alert = null;
                    alert.Answer.SetResult(words[0] == "yes");
                });
                return null;
            }
            if (words.Length < 2 || !new[] { "tap", "swipe", "type" }.Contains(words[0]))
            {
                return "error: unknown command " + line;
            }
            if (ui.Alert != null)
            {
                return "error: answer the alert first (yes or no)";
            }
            View view = Page.FindByName(words[1]) as View;
            if (view == null || !Shown(view))
            {
                return "error: no " + words[1] + " on the screen";
            }
            Action input = null;
            if (words[0] == "tap")
            {
                TapGestureRecognizer tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                ClickGestureRecognizer click = view.GestureRecognizers.OfType<ClickGestureRecognizer>().FirstOrDefault();
                // A Button answers a tap with Released alone, and its gesture recognizers are not
                // tried.
                input = view is Button button ? button.SendReleased : tap != null ? () => tap.SendTapped(view) : click != null ? () => click.SendClicked(view) : null;
            }
            else if (words[0] == "swipe" && words.Length == 3 && Enum.TryParse(words[2], true, out SwipeDirection direction))
            {
                List<SwipeGestureRecognizer> swipes = view.GestureRecognizers.OfType<SwipeGestureRecognizer>().ToList();
                // Every swipe recognizer on the view is told, and each fires only if its Direction
                // holds the one swiped.
                input = swipes.Count == 0 ? null : () => swipes.ForEach(swipe => swipe.SendSwiped(view, direction));
            }
            else if (words[0] == "type" && view is Entry entry)
            {
                // Sets Text directly, so no TextChanged is raised, unlike an Entry in
                // Xamarin.Forms.
                input = () => entry.Text = words.Length == 3 ? words[2] : "";
            }
            if (input == null)
            {
                return "error: " + words[1] + " takes no " + words[0] + " like that";
            }
            ui.Run(input);
            return null;
        }

        static bool Shown(Element element)
        {
            for (; element != null && !(element is Page); element = element.Parent)
            {
                if (element is VisualElement visual && !visual.IsVisible)
                {
                    return false;
                }
            }
            return true;
        }

        // The screen: the page, the open alert, then each named element that is shown
        public string Screen()
        {
            StringBuilder screen = new StringBuilder("page: " + Page.GetType().Name + "\n");
            if (ui.Alert != null)
            {
                screen.Append($"alert: {ui.Alert.Title} | {ui.Alert.Message} | {ui.Alert.Accept} / {ui.Alert.Cancel}\n");
            }
            Describe(Page, screen);
            return screen.ToString();
        }

        static void Describe(Element element, StringBuilder screen)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            if (element.StyleId != null && element is View view)
            {
                string text = view is Label label ? label.Text : view is Button button ? button.Text : (view as Entry)?.Text;
                Color textColor = view is Label l ? l.TextColor : (view as Button)?.TextColor ?? default;
                screen.Append(view.StyleId);
                screen.Append(text != null ? " \"" + text.Replace("\n", "\\n") + "\"" : "");
                screen.Append(view.Parent is Grid ? $" {view.Row},{view.Column} {view.RowSpan}x{view.ColumnSpan}" : "");
                screen.Append(textColor.ToString() != "" ? " text " + textColor : "");
                screen.Append(view.BackgroundColor.ToString() != "" ? " background " + view.BackgroundColor : "");
                screen.Append(view is Image image && image.Source != null ? " image " + image.Source : "");
                screen.Append('\n');
            }
            IEnumerable<Element> children = element is ContentPage page ? new[] { page.Content }
                : element is ScrollView scroll ? new[] { scroll.Content }
                : (element as Layout)?.Children ?? Enumerable.Empty<Element>();
            foreach (Element child in children.Where(child => child != null))
            {
                Describe(child, screen);
            }
        }
    }
}
