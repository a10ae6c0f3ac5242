// Stand-in for Xamarin.Forms' run-time XAML loader: builds the element tree of the embedded .xaml whose x:Class is
// the page's class, sets the attribute values it can convert and names each x:Name in the page's name scope.
// Markup extensions ({...}) and attached layout properties (AbsoluteLayout.LayoutBounds, ...) are skipped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
	public static class Extensions
	{
		static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";
		static readonly Dictionary<string, XElement> roots = new Dictionary<string, XElement>();

		public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType) where TXaml : Element
		{
			if (!roots.ContainsKey(callingType.FullName))
			{
				var assembly = callingType.Assembly;
				foreach (var name in assembly.GetManifestResourceNames().Where(n => n.EndsWith(".xaml")))
				{
					var root = XDocument.Load(assembly.GetManifestResourceStream(name)).Root;
					roots[(string)root.Attribute(X + "Class")] = root;
				}
			}
			Fill(view, roots[callingType.FullName], view);
			return view;
		}

		static void Fill(Element element, XElement node, Element scope)
		{
			foreach (var attribute in node.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.Namespace == XNamespace.None))
				Set(element, attribute.Name.LocalName, attribute.Value);
			var name = (string)node.Attribute(X + "Name");
			if (name != null) { scope.NameScope[name] = element; element.XName = name; }
			foreach (var childNode in node.Elements().Where(e => !e.Name.LocalName.Contains('.')))
			{
				var child = (View)Activator.CreateInstance(Resolve(childNode.Name));
				if (element is Layout layout) layout.Children.Add(child);
				else ((ContentPage)element).Content = child;
				Fill(child, childNode, scope);
			}
		}

		static Type Resolve(XName name)
		{
			var ns = name.NamespaceName;
			if (!ns.StartsWith("clr-namespace:")) return typeof(View).Assembly.GetType("Xamarin.Forms." + name.LocalName, true);
			var parts = ns.Substring(14).Split(';');
			var assembly = Assembly.Load(parts[1].Substring("assembly=".Length));
			return assembly.GetType(parts[0] + "." + name.LocalName, true);
		}

		static void Set(Element element, string name, string text)
		{
			var property = element.GetType().GetProperty(name);
			// A property the element lacks is silently ignored in this stub, whereas Xamarin.Forms
			// raises a XamlParseException for it.
			if (property == null || text.StartsWith("{")) return;
			var type = property.PropertyType;
			object value;
			if (type == typeof(string)) value = text;
			else if (type == typeof(bool)) value = bool.Parse(text);
			else if (type == typeof(double)) value = double.Parse(text, CultureInfo.InvariantCulture);
			else if (type.IsEnum) value = Enum.Parse(type, text);
			else if (type == typeof(ImageSource)) value = (ImageSource)text;
			else if (type == typeof(Color)) value = text.StartsWith("#") ? Color.FromHex(text) : typeof(Color).GetField(text).GetValue(null);
			else if (type == typeof(LayoutOptions)) value = typeof(LayoutOptions).GetField(text).GetValue(null);
			else if (type == typeof(Thickness))
			{
				var n = text.Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
				value = n.Length == 1 ? new Thickness(n[0], n[0], n[0], n[0]) : n.Length == 2 ? new Thickness(n[0], n[1], n[0], n[1]) : new Thickness(n[0], n[1], n[2], n[3]);
			}
			else return;
			property.SetValue(element, value);
		}
	}
}
