// Stand-in for Xamarin.Forms.Xaml: builds a page from its .xaml, embedded in the page's assembly, at run time.
// An attribute that names no property or event of the element (fonts, sizes, margins, options) is skipped;
// an unknown element type, a missing handler or a missing resource key throws, as on the phone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    public enum XamlCompilationOptions
    {
        Skip = 1,
        Compile = 2
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class)]
    public class XamlCompilationAttribute : Attribute
    {
        /// <summary>
        /// The option is dropped: every page is parsed at run time by LoadFromXaml, also where
        /// Xamarin.Forms would compile the XAML into the assembly.
        /// </summary>
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class XamlFilePathAttribute : Attribute
    {
        public XamlFilePathAttribute(string filePath) { }
    }

    public static class Extensions
    {
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            Assembly assembly = callingType.Assembly;
            foreach (string resource in assembly.GetManifestResourceNames().Where(name => name.EndsWith(".xaml")))
            {
                using Stream stream = assembly.GetManifestResourceStream(resource);
                XElement root = XDocument.Load(stream).Root;
                if ((string)root.Attribute(XamlLoader.X + "Class") == callingType.FullName)
                {
                    new XamlLoader((Element)(object)view).Fill(view, root);
                    return view;
                }
            }
            throw new InvalidOperationException("no XAML for " + callingType.FullName);
        }
    }

    class XamlLoader
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";
        const string FormsNamespace = "http://xamarin.com/schemas/2014/forms";

        readonly Element root;

        public XamlLoader(Element root)
        {
            this.root = root;
            root.NameScope = new Dictionary<string, object>();
        }

        object Create(XElement element)
        {
            if (element.Name.Namespace == X)
            {
                // x:String and the like
                return element.Value;
            }
            string xmlns = element.Name.NamespaceName;
            Type type = xmlns == FormsNamespace ? typeof(Element).Assembly.GetType("Xamarin.Forms." + element.Name.LocalName)
                : xmlns.StartsWith("clr-namespace:") ? root.GetType().Assembly.GetType(xmlns.Substring(14).Split(';')[0] + "." + element.Name.LocalName)
                : null;
            object created = Activator.CreateInstance(type ?? throw new InvalidOperationException("unknown element " + element.Name));
            Fill(created, element);
            return created;
        }

        public void Fill(object target, XElement element)
        {
            // A style first, as the element's own attributes override it
            foreach (XAttribute attribute in element.Attributes().OrderBy(attribute => attribute.Name.LocalName != "Style"))
            {
                if (attribute.Name == X + "Name")
                {
                    root.NameScope[attribute.Value] = target;
                    ((Element)target).StyleId ??= attribute.Value;
                }
                else if (!attribute.IsNamespaceDeclaration && attribute.Name.Namespace != X)
                {
                    Set(target, attribute.Name.LocalName, attribute.Value);
                }
            }
            foreach (XElement child in element.Elements())
            {
                string[] parts = child.Name.LocalName.Split('.');
                if (parts.Length == 1)
                {
                    Add(target, Create(child), child);
                    continue;
                }
                // A property element, such as Grid.RowDefinitions
                PropertyInfo property = target.GetType().GetProperty(parts[1]);
                object value = property.GetValue(target);
                foreach (XElement item in child.Elements())
                {
                    if (value is IList || value is ResourceDictionary)
                    {
                        Add(value, Create(item), item);
                    }
                    else
                    {
                        property.SetValue(target, Create(item));
                    }
                }
            }
        }

        void Add(object target, object item, XElement element)
        {
            if (target is ResourceDictionary resources)
            {
                if (item is ResourceDictionary entries)
                {
                    foreach (KeyValuePair<string, object> entry in entries)
                    {
                        resources[entry.Key] = entry.Value;
                    }
                }
                else
                {
                    resources[(string)element.Attribute(X + "Key")] = item;
                }
            }
            else if (target is IList list)
            {
                list.Add(item);
            }
            else
            {
                PropertyInfo content = new[] { "Children", "Setters", "Content" }.Select(name => target.GetType().GetProperty(name)).First(property => property != null);
                if (content.CanWrite)
                {
                    content.SetValue(target, item);
                }
                else
                {
                    Add(content.GetValue(target), item, element);
                }
            }
        }

        void Set(object target, string name, object value)
        {
            // Only StaticResource is resolved; any other markup extension, such as a Binding,
            // reaches the property as its literal text, unlike Xamarin.Forms, which evaluates it.
            if (value is string text && text.StartsWith("{StaticResource "))
            {
                value = Resource(text.Substring(16).TrimEnd('}').Trim());
            }
            string[] parts = name.Split('.');
            if (parts.Length == 2)
            {
                // An attached property, such as Grid.Row
                MethodInfo setter = typeof(Element).Assembly.GetType("Xamarin.Forms." + parts[0])?.GetMethod("Set" + parts[1]);
                setter?.Invoke(null, new[] { target, Convert(value, setter.GetParameters()[1].ParameterType) });
                return;
            }
            if (name == "Style")
            {
                foreach (Setter setter in ((Style)value).Setters)
                {
                    Set(target, setter.Property, setter.Value);
                }
                return;
            }
            EventInfo handled = target.GetType().GetEvent(name);
            if (handled != null)
            {
                MethodInfo handler = root.GetType().GetMethod((string)value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?? throw new InvalidOperationException("no handler " + value + " in " + root.GetType());
                handled.AddEventHandler(target, Delegate.CreateDelegate(handled.EventHandlerType, root, handler));
                return;
            }
            PropertyInfo property = target.GetType().GetProperty(name);
            if (property != null && property.CanWrite)
            {
                property.SetValue(target, Convert(value, property.PropertyType));
            }
        }

        // From the page's resources, then the Application's
        object Resource(string key)
        {
            ResourceDictionary own = root is Page page ? page.Resources : null;
            if (own != null && own.TryGetValue(key, out object found) || Application.Current.Resources.TryGetValue(key, out found))
            {
                return found;
            }
            throw new KeyNotFoundException("no resource " + key);
        }

        static object Convert(object value, Type type)
        {
            if (!(value is string text) || type == typeof(string) || type == typeof(object))
            {
                return value;
            }
            if (type == typeof(Color))
            {
                return Color.Parse(text);
            }
            // Only colours, enums and IConvertible types such as numbers and bools are turned from
            // text, where Xamarin.Forms uses each type's TypeConverter.
            return type.IsEnum ? Enum.Parse(type, text) : System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
