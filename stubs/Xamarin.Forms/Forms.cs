// Stand-in for Xamarin.Forms, the toolkit and the phone's platform, which the NuGet registry here does not serve.
// It holds only the members that the app's .cs and XAML files use, and draws nothing: there is no renderer.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public static class Forms
    {
        internal static Assembly[] Assemblies = new Assembly[0];

        // Names the assemblies whose [assembly: Dependency] classes DependencyService serves
        public static void Init(params Assembly[] assemblies)
        {
            Assemblies = assemblies;
        }
    }

    public class Element
    {
        internal Dictionary<string, object> NameScope;

        public string StyleId { get; set; }
        public Element Parent { get; set; }

        public object FindByName(string name)
        {
            for (Element element = this; element != null; element = element.Parent)
            {
                if (element.NameScope != null)
                {
                    return element.NameScope.TryGetValue(name, out object found) ? found : null;
                }
            }
            return null;
        }
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name)
        {
            return (T)element.FindByName(name);
        }
    }

    // Keeps the parent of each element added
    class ElementCollection<T> : Collection<T> where T : Element
    {
        readonly Element parent;

        public ElementCollection(Element parent)
        {
            this.parent = parent;
        }

        protected override void InsertItem(int index, T item)
        {
            item.Parent = parent;
            base.InsertItem(index, item);
        }
    }

    public class VisualElement : Element
    {
        public bool IsVisible { get; set; } = true;
        public Color BackgroundColor { get; set; }
        public double RotationY { get; set; }
    }

    public class View : VisualElement
    {
        internal int Row, Column, RowSpan = 1, ColumnSpan = 1;

        public IList<GestureRecognizer> GestureRecognizers { get; } = new List<GestureRecognizer>();
    }

    public class Layout : View
    {
        public IList<View> Children { get; }

        public Layout()
        {
            Children = new ElementCollection<View>(this);
        }
    }

    public class RowDefinition { }

    public class ColumnDefinition { }

    public class Grid : Layout
    {
        public IList<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
        public IList<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();

        public static int GetRow(View view) => view.Row;
        public static int GetColumn(View view) => view.Column;
        public static int GetRowSpan(View view) => view.RowSpan;
        public static int GetColumnSpan(View view) => view.ColumnSpan;
        public static void SetRow(View view, int value) => view.Row = value;
        public static void SetColumn(View view, int value) => view.Column = value;
        public static void SetRowSpan(View view, int value) => view.RowSpan = value;
        public static void SetColumnSpan(View view, int value) => view.ColumnSpan = value;
    }

    public class StackLayout : Layout { }

    public class FlexLayout : Layout { }

    public class ScrollView : View
    {
        View content;

        public View Content
        {
            get => content;
            // A null Content throws here, since the setter sets value.Parent, and
            // ContentPage.Content does the same; Xamarin.Forms accepts null.
            set { content = value; value.Parent = this; }
        }
    }

    public class Label : View
    {
        public string Text { get; set; }
        public Color TextColor { get; set; }
    }

    public class Button : View
    {
        public string Text { get; set; }
        public Color TextColor { get; set; }
        public event EventHandler Released;

        public void SendReleased() => Released?.Invoke(this, EventArgs.Empty);
    }

    public class Image : View
    {
        /// <summary>
        /// A plain string, unlike Xamarin.Forms, whose Image.Source is an ImageSource.
        /// </summary>
        public string Source { get; set; }
    }

    public class BoxView : View { }

    public class Entry : View
    {
        public string Text { get; set; }
    }

    public class GestureRecognizer : Element { }

    public class TapGestureRecognizer : GestureRecognizer
    {
        public event EventHandler Tapped;

        public void SendTapped(View sender) => Tapped?.Invoke(sender, EventArgs.Empty);
    }

    public class ClickGestureRecognizer : GestureRecognizer
    {
        public event EventHandler Clicked;

        public void SendClicked(View sender) => Clicked?.Invoke(sender, EventArgs.Empty);
    }

    [Flags]
    public enum SwipeDirection
    {
        Right = 1,
        Left = 2,
        Up = 4,
        Down = 8
    }

    public class SwipedEventArgs : EventArgs
    {
        public SwipedEventArgs(SwipeDirection direction)
        {
            Direction = direction;
        }

        public SwipeDirection Direction { get; }
    }

    public class SwipeGestureRecognizer : GestureRecognizer
    {
        public SwipeDirection Direction { get; set; }
        public event EventHandler<SwipedEventArgs> Swiped;

        // Fires when this recognizer's Direction holds the direction swiped
        public void SendSwiped(View sender, SwipeDirection direction)
        {
            if ((Direction & direction) != 0)
            {
                Swiped?.Invoke(sender, new SwipedEventArgs(direction));
            }
        }
    }

    public struct Color
    {
        // False for a colour that was never set
        readonly bool isSet;

        public Color(double r, double g, double b, double a)
        {
            R = Math.Clamp(r, 0, 1);
            G = Math.Clamp(g, 0, 1);
            B = Math.Clamp(b, 0, 1);
            A = Math.Clamp(a, 0, 1);
            isSet = true;
        }

        public double R { get; }
        public double G { get; }
        public double B { get; }
        public double A { get; }

        public static readonly Color Red = new Color(1, 0, 0, 1);
        public static readonly Color White = new Color(1, 1, 1, 1);

        // A colour's name, #RGB, #ARGB, #RRGGBB or #AARRGGBB, as XAML writes it
        internal static Color Parse(string text)
        {
            if (!text.StartsWith("#"))
            {
                FieldInfo named = typeof(Color).GetField(text, BindingFlags.Public | BindingFlags.Static);
                // Only the Red and White fields are found by name, so any other colour name throws
                // FormatException, unlike Xamarin.Forms, which knows the full set of named
                // colours.
                return named != null ? (Color)named.GetValue(null) : throw new FormatException("no colour " + text);
            }
            string hex = text.Substring(1);
            if (hex.Length <= 4)
            {
                hex = string.Concat(hex.Select(digit => new string(digit, 2)));
            }
            if (hex.Length == 6)
            {
                hex = "FF" + hex;
            }
            double[] parts = Enumerable.Range(0, 4).Select(i => int.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber) / 255.0).ToArray();
            return new Color(parts[1], parts[2], parts[3], parts[0]);
        }

        public override string ToString()
        {
            // Gives #AARRGGBB, so Red gives #FFFF0000, and an unset colour gives an empty string,
            // which Phone.Describe uses to leave the colour off the screen; Xamarin.Forms's
            // Color.ToString lists the components in brackets instead.
            return isSet ? "#" + string.Concat(new[] { A, R, G, B }.Select(part => ((int)Math.Round(part * 255)).ToString("X2"))) : "";
        }
    }

    public class Easing
    {
        public static readonly Easing Linear = new Easing();
    }

    public static class ViewExtensions
    {
        // No animation: the element is at its target at once, and the turn is printed
        public static Task<bool> RotateYTo(this VisualElement view, double rotation, uint length = 250, Easing easing = null)
        {
            view.RotationY = rotation;
            Console.WriteLine("turn: " + view.StyleId + " " + rotation);
            return Task.FromResult(true);
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class DependencyAttribute : Attribute
    {
        public DependencyAttribute(Type implementor)
        {
            Implementor = implementor;
        }

        public Type Implementor { get; }
    }

    public static class DependencyService
    {
        static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public static T Get<T>() where T : class
        {
            lock (instances)
            {
                if (!instances.TryGetValue(typeof(T), out object instance))
                {
                    Type implementor = Forms.Assemblies.SelectMany(assembly => assembly.GetCustomAttributes<DependencyAttribute>())
                        .Select(dependency => dependency.Implementor).FirstOrDefault(typeof(T).IsAssignableFrom);
                    instance = implementor == null ? null : Activator.CreateInstance(implementor);
                    instances[typeof(T)] = instance;
                }
                return (T)instance;
            }
        }
    }

    public class ResourceDictionary : Dictionary<string, object> { }

    public class Style
    {
        public IList<Setter> Setters { get; } = new List<Setter>();
    }

    public class Setter
    {
        /// <summary>
        /// A property name as text, unlike Xamarin.Forms, whose Setter.Property is a
        /// BindableProperty; XamlLoader.Set applies each setter by that name, as if it were an
        /// attribute.
        /// </summary>
        public string Property { get; set; }
        public object Value { get; set; }
    }

    public class Application : Element
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; set; }
        public Page MainPage { get; set; }
        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();
    }

    public class Page : VisualElement
    {
        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();
        /// <summary>
        /// Null for a page that is not on a NavigationPage, unlike Xamarin.Forms, where Navigation
        /// is never null.
        /// </summary>
        public NavigationPage Navigation => Parent as NavigationPage;
        public event EventHandler Appearing;
        public event EventHandler Disappearing;

        internal void SendAppearing() => Appearing?.Invoke(this, EventArgs.Empty);

        internal void SendDisappearing() => Disappearing?.Invoke(this, EventArgs.Empty);

        // Opens the alert; the user's answer completes the task (accept is true)
        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            Alert alert = new Alert { Title = title, Message = message, Accept = accept, Cancel = cancel };
            ((UiThread)SynchronizationContext.Current).Alert = alert;
            return alert.Answer.Task;
        }
    }

    public class ContentPage : Page
    {
        View content;

        public View Content
        {
            get => content;
            set { content = value; value.Parent = this; }
        }
    }

    public class NavigationPage : Page
    {
        readonly List<Page> stack = new List<Page>();

        public NavigationPage(Page root)
        {
            root.Parent = this;
            stack.Add(root);
        }

        public Page CurrentPage => stack[stack.Count - 1];

        public Task PushAsync(Page page)
        {
            CurrentPage.SendDisappearing();
            page.Parent = this;
            stack.Add(page);
            page.SendAppearing();
            // Finishes at once with no animation; Disappearing and Appearing have already been
            // raised when the task is returned.
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync()
        {
            Page page = CurrentPage;
            if (stack.Count > 1)
            {
                stack.Remove(page);
                page.SendDisappearing();
                CurrentPage.SendAppearing();
            }
            return Task.FromResult(page);
        }
    }
}
