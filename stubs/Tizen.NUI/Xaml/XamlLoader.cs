// Stand-in for the OS UI toolkit (Tizen.NUI.Xaml): builds the object tree of a markup text by reflection: elements are made
// (with x:Arguments, x:TypeArguments), attributes and property elements set, children added (views, dictionaries by x:Key,
// lists), x:Name registered in the root's name scope, markup extensions ({Binding}, {x:Reference}, {x:Static}, others by
// their type) evaluated, DataTemplates made to build their content anew each time. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using Tizen.NUI.Binding;
using Tizen.NUI.Binding.Internals;

namespace Tizen.NUI.Xaml
{
    internal static class XamlLoader
    {
        private static readonly ConditionalWeakTable<object, List<object>> createdElements = new ConditionalWeakTable<object, List<object>>();

        private sealed class Context
        {
            public Assembly Assembly;
            public INameScope Scope;
            public XmlNamespaceResolver Namespaces;
            public List<object> Created;
        }

        /// <summary>The markup text embedded in the type's assembly whose root x:Class is the type, null when there is none.</summary>
        public static string FindXamlFor(Type type)
        {
            Assembly assembly = type.Assembly;
            foreach (string resource in assembly.GetManifestResourceNames().Where(r => r.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase)))
            {
                using (Stream stream = assembly.GetManifestResourceStream(resource))
                using (var reader = new StreamReader(stream))
                {
                    string text = reader.ReadToEnd();
                    if (ClassOf(text) == type.FullName) return text;
                }
            }
            return null;
        }

        private static string ClassOf(string xaml)
        {
            try
            {
                using (XmlReader reader = XmlReader.Create(new StringReader(xaml)))
                {
                    reader.MoveToContent();
                    return reader.GetAttribute("Class", XamlTypes.LanguageNamespace);
                }
            }
            catch (XmlException)
            {
                return null;
            }
        }

        /// <summary>Builds the markup onto the root object: its attributes and children are set on it, its names kept in its scope.</summary>
        public static void Load(object root, string xaml, Assembly assembly)
        {
            var document = new XmlDocument();
            document.LoadXml(xaml);
            XmlElement element = document.DocumentElement;
            var context = new Context { Assembly = assembly, Scope = new NameScope(), Namespaces = NamespacesOf(element), Created = new List<object>() };
            if (root is BindableObject bindable)
            {
                NameScope.SetNameScope(bindable, context.Scope);
                bindable.IsCreateByXaml = true;
            }
            Build(element, root, context, new List<object>());
            createdElements.Remove(root);
            createdElements.Add(root, context.Created);
        }

        /// <summary>Disposes what the loads of the root's markup made (not the root), once.</summary>
        public static void DisposeCreated(object root)
        {
            if (root == null || !createdElements.TryGetValue(root, out List<object> created)) return;
            createdElements.Remove(root);
            foreach (object item in created)
            {
                if (item != root && item is IDisposable disposable) disposable.Dispose();
            }
        }

        private static XmlNamespaceResolver NamespacesOf(XmlElement element)
        {
            var resolver = new XmlNamespaceResolver();
            foreach (XmlAttribute attribute in element.Attributes)
            {
                if (attribute.Name == "xmlns") resolver.Add("", attribute.Value);
                else if (attribute.Prefix == "xmlns") resolver.Add(attribute.LocalName, attribute.Value);
            }
            return resolver;
        }

        private static IEnumerable<XmlElement> ChildElements(XmlNode node) => node.ChildNodes.OfType<XmlElement>();

        private static bool IsLanguage(XmlNode node) => node.NamespaceURI == XamlTypes.LanguageNamespace;

        /// <summary>Makes the object an element stands for (or gives it the existing one) and sets it up from the markup.</summary>
        private static object Create(XmlElement element, Context context, List<object> parents)
        {
            if (IsLanguage(element))
            {
                switch (element.LocalName)
                {
                    case "Static": return StaticMember(element.GetAttribute("Member"), context);
                    case "Null": return null;
                    case "Type": return ResolveType(element.GetAttribute("TypeName"), context);
                    case "Reference": return Reference(element.GetAttribute("Name"), context);
                    case "Object": return new object();
                }
            }
            Type type = TypeOf(element, context);
            string text = ChildElements(element).Any() ? null : element.InnerText.Trim();
            if (text != null && (text.Length > 0 || type == typeof(string)) && element.Attributes.Cast<XmlAttribute>().All(a => IsLanguage(a) || a.Prefix == "xmlns"))
            {
                return ConvertText(text, type, null, context);
            }
            if (typeof(DataTemplate).IsAssignableFrom(type) && ChildElements(element).Count() == 1)
            {
                var template = (DataTemplate)Activator.CreateInstance(type);
                XmlElement content = ChildElements(element).First();
                template.LoadTemplate = () => CreateTemplateContent(content, context);
                return template;
            }
            object instance = Instantiate(element, type, context, parents);
            if (instance is BindableObject made) made.IsCreateByXaml = true;
            context.Created.Add(instance);
            Build(element, instance, context, parents);
            if (instance is IMarkupExtension extension) return extension.ProvideValue(ServicesFor(parents.FirstOrDefault(), null, context, parents));
            return instance;
        }

        /// <summary>A template's content: made anew, its names kept in a scope of its own.</summary>
        private static object CreateTemplateContent(XmlElement content, Context outer)
        {
            var context = new Context { Assembly = outer.Assembly, Scope = new NameScope(), Namespaces = outer.Namespaces, Created = new List<object>() };
            object made = Create(content, context, new List<object>());
            if (made is BindableObject bindable) NameScope.SetNameScope(bindable, context.Scope);
            return made;
        }

        private static Type TypeOf(XmlElement element, Context context)
        {
            string name = element.LocalName;
            string typeArguments = element.GetAttribute("TypeArguments", XamlTypes.LanguageNamespace);
            Type[] arguments = string.IsNullOrEmpty(typeArguments) ? Type.EmptyTypes
                : typeArguments.Split(',').Select(t => ResolveType(t.Trim(), context)).ToArray();
            if (arguments.Length > 0) name += "`" + arguments.Length;
            Type type = XamlTypes.Find(element.NamespaceURI, name, context.Assembly);
            int dot = name.IndexOf('.');
            if (type == null && dot > 0)
            {
                // A nested type written Outer.Inner (as a list's ListBase.ClippingArea).
                type = XamlTypes.Find(element.NamespaceURI, name.Substring(0, dot), context.Assembly)?.GetNestedType(name.Substring(dot + 1));
            }
            if (type == null) throw new XamlParseException($"Type {element.Name} not found");
            return arguments.Length > 0 ? type.MakeGenericType(arguments) : type;
        }

        private static Type ResolveType(string qualifiedName, Context context)
        {
            return new XamlTypeResolver(context.Namespaces, context.Assembly).Resolve(qualifiedName);
        }

        private static object Instantiate(XmlElement element, Type type, Context context, List<object> parents)
        {
            XmlElement argumentsElement = ChildElements(element).FirstOrDefault(e => IsLanguage(e) && e.LocalName == "Arguments");
            // An x:FactoryMethod attribute is never read, so a public constructor always makes the
            // object. The toolkit calls the named factory method instead.
            if (argumentsElement == null) return Activator.CreateInstance(type);
            object[] arguments = ChildElements(argumentsElement).Select(e => Create(e, context, parents)).ToArray();
            foreach (ConstructorInfo constructor in type.GetConstructors())
            {
                ParameterInfo[] parameters = constructor.GetParameters();
                // Parameters past the arguments given take their defaults (as a compiled constructor call does).
                if (parameters.Length < arguments.Length || parameters.Skip(arguments.Length).Any(p => !p.IsOptional)) continue;
                if (parameters.Take(arguments.Length).Where((p, i) => arguments[i] == null ? p.ParameterType.IsValueType : !p.ParameterType.IsInstanceOfType(arguments[i])).Any()) continue;
                return constructor.Invoke(arguments.Concat(parameters.Skip(arguments.Length).Select(p => p.DefaultValue)).ToArray());
            }
            throw new XamlParseException($"No constructor of {type} takes the x:Arguments given");
        }

        /// <summary>Sets the object up: its name, its attributes, its property elements and its children.</summary>
        private static void Build(XmlElement element, object instance, Context context, List<object> parents)
        {
            string name = element.GetAttribute("Name", XamlTypes.LanguageNamespace);
            if (!string.IsNullOrEmpty(name))
            {
                context.Scope.RegisterName(name, instance);
                if (instance is Element named && named.StyleId == null) named.StyleId = name;
            }
            var inner = new List<object> { instance };
            inner.AddRange(parents);
            foreach (XmlAttribute attribute in element.Attributes)
            {
                if (IsLanguage(attribute) || attribute.Name == "xmlns" || attribute.Prefix == "xmlns") continue;
                SetFromText(instance, attribute.LocalName, attribute.Value, context, inner);
            }
            foreach (XmlElement child in ChildElements(element))
            {
                if (IsLanguage(child) && child.LocalName == "Arguments") continue;
                int dot = child.LocalName.IndexOf('.');
                if (dot > 0) SetPropertyElement(instance, child.LocalName.Substring(dot + 1), child, context, inner);
                else AddChild(instance, Create(child, context, inner), child.GetAttribute("Key", XamlTypes.LanguageNamespace));
            }
        }

        private static void SetPropertyElement(object instance, string property, XmlElement element, Context context, List<object> parents)
        {
            List<XmlElement> children = ChildElements(element).ToList();
            if (children.Count == 0)
            {
                SetFromText(instance, property, element.InnerText.Trim(), context, parents);
                return;
            }
            if (children.Count == 1)
            {
                object value = Create(children[0], context, parents);
                object current = ReadMember(instance, property);
                if (current != null && !(value is IEnumerable) && (current is IList || current is IDictionary || current is ResourceDictionary
                    || (current is IEnumerable && !current.GetType().IsInstanceOfType(value))))
                    AddChild(current, value, children[0].GetAttribute("Key", XamlTypes.LanguageNamespace));
                else SetValue(instance, property, value);
                return;
            }
            object collection = ReadMember(instance, property) ?? throw new XamlParseException($"{property} of {instance.GetType()} holds no collection");
            foreach (XmlElement child in children) AddChild(collection, Create(child, context, parents), child.GetAttribute("Key", XamlTypes.LanguageNamespace));
        }

        private static void AddChild(object parent, object child, string key)
        {
            switch (parent)
            {
                case ResourceDictionary resources:
                    resources[key] = child;
                    return;
                case IDictionary dictionary:
                    Type keyType = parent.GetType().IsGenericType ? parent.GetType().GetGenericArguments()[0] : typeof(object);
                    dictionary.Add(keyType == typeof(string) ? key : Convert.ChangeType(key, keyType, CultureInfo.InvariantCulture), child);
                    return;
                case IList list:
                    list.Add(child);
                    return;
            }
            MethodInfo add = parent.GetType().GetMethods().FirstOrDefault(m => m.Name == "Add" && m.GetParameters().Length == 1
                && (child == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(child)));
            if (add == null) throw new XamlParseException($"{parent.GetType()} takes no child of type {child?.GetType()}");
            add.Invoke(parent, new[] { child });
        }

        /// <summary>An attribute: a markup extension's value, a binding on the bindable property, or the text converted.</summary>
        private static void SetFromText(object instance, string member, string text, Context context, List<object> parents)
        {
            int dot = member.IndexOf('.');
            if (dot > 0) member = member.Substring(dot + 1);
            if (text.StartsWith("{") && !text.StartsWith("{}"))
            {
                object value = MarkupValue(text, instance, member, context, parents);
                if (value is BindingBase binding && instance is BindableObject bindable && BindablePropertyOf(instance.GetType(), member) is BindableProperty property)
                {
                    bindable.SetBinding(property, binding);
                    return;
                }
                SetValue(instance, member, value);
                return;
            }
            if (text.StartsWith("{}")) text = text.Substring(2);
            (Type type, MemberInfo info) = MemberTypeOf(instance.GetType(), member);
            SetValue(instance, member, ConvertText(text, type, info, context));
        }

        private static BindableProperty BindablePropertyOf(Type type, string member)
        {
            FieldInfo field = type.GetField(member + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            return field?.GetValue(null) as BindableProperty;
        }

        private static PropertyInfo PropertyOf(Type type, string member)
        {
            for (Type current = type; current != null; current = current.BaseType)
            {
                PropertyInfo info = current.GetProperty(member, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (info != null) return info;
            }
            return null;
        }

        private static (Type, MemberInfo) MemberTypeOf(Type type, string member)
        {
            PropertyInfo property = PropertyOf(type, member);
            if (property != null) return (property.PropertyType, property);
            FieldInfo field = type.GetField(member, BindingFlags.Public | BindingFlags.Instance);
            if (field != null) return (field.FieldType, field);
            BindableProperty bindable = BindablePropertyOf(type, member);
            if (bindable != null) return (bindable.ReturnType, null);
            throw new XamlParseException($"No property {member} on {type}");
        }

        private static object ReadMember(object instance, string member)
        {
            PropertyInfo property = PropertyOf(instance.GetType(), member);
            if (property != null && property.CanRead) return property.GetValue(instance);
            return instance.GetType().GetField(member, BindingFlags.Public | BindingFlags.Instance)?.GetValue(instance);
        }

        private static void SetValue(object instance, string member, object value)
        {
            PropertyInfo property = PropertyOf(instance.GetType(), member);
            if (property != null && property.CanWrite)
            {
                property.SetValue(instance, value);
                return;
            }
            FieldInfo field = instance.GetType().GetField(member, BindingFlags.Public | BindingFlags.Instance);
            if (field != null)
            {
                field.SetValue(instance, value);
                return;
            }
            BindableProperty bindable = BindablePropertyOf(instance.GetType(), member);
            if (bindable != null && instance is BindableObject target)
            {
                target.SetValue(bindable, value);
                return;
            }
            throw new XamlParseException($"No settable property {member} on {instance.GetType()}");
        }

        /// <summary>Text to a value: the converter named on the member or type, an enum name, a number or flag, a static member.</summary>
        private static object ConvertText(string text, Type type, MemberInfo member, Context context)
        {
            if (type == typeof(string) || type == typeof(object)) return text;
            Type underlying = Nullable.GetUnderlyingType(type) ?? type;
            object converted;
            if (TryConverter(member, text, out converted) || TryConverter(underlying, text, out converted)) return converted;
            if (underlying.IsEnum) return Enum.Parse(underlying, text, true);
            if (underlying == typeof(Type)) return ResolveType(text, context);
            if (typeof(IConvertible).IsAssignableFrom(underlying)) return Convert.ChangeType(text, underlying, CultureInfo.InvariantCulture);
            MemberInfo named = underlying.GetMember(text, BindingFlags.Public | BindingFlags.Static).FirstOrDefault();
            if (named is FieldInfo field) return field.GetValue(null);
            if (named is PropertyInfo property) return property.GetValue(null);
            throw new XamlParseException($"Can't convert \"{text}\" to {type}");
        }

        private static bool TryConverter(MemberInfo target, string text, out object value)
        {
            value = null;
            if (target == null) return false;
            string converterName = target.GetCustomAttribute<Tizen.NUI.Binding.TypeConverterAttribute>()?.ConverterTypeName
                ?? target.GetCustomAttribute<global::System.ComponentModel.TypeConverterAttribute>()?.ConverterTypeName;
            Type converterType = converterName == null ? null : Type.GetType(converterName);
            if (converterType == null) return false;
            object converter = Activator.CreateInstance(converterType);
            MethodInfo convert = converterType.GetMethod("ConvertFromInvariantString", new[] { typeof(string) });
            value = convert.Invoke(converter, new object[] { text });
            return true;
        }

        private static object StaticMember(string qualified, Context context)
        {
            int dot = qualified.LastIndexOf('.');
            Type type = ResolveType(qualified.Substring(0, dot), context);
            MemberInfo member = type.GetMember(qualified.Substring(dot + 1), BindingFlags.Public | BindingFlags.Static).FirstOrDefault();
            switch (member)
            {
                case FieldInfo field: return field.GetValue(null);
                case PropertyInfo property: return property.GetValue(null);
            }
            throw new XamlParseException($"No static member {qualified}");
        }

        private static object Reference(string name, Context context)
        {
            return context.Scope.FindByName(name) ?? throw new XamlParseException($"Can not find the object referenced by `{name}`");
        }

        private static XamlServiceProvider ServicesFor(object target, string member, Context context, List<object> parents)
        {
            var services = new XamlServiceProvider();
            if (target != null)
            {
                object property = member == null ? null : (object)BindablePropertyOf(target.GetType(), member) ?? PropertyOf(target.GetType(), member);
                var targetProvider = new SimpleValueTargetProvider(parents.ToArray(), property);
                services.Add(typeof(IProvideValueTarget), targetProvider);
            }
            services.Add(typeof(IReferenceProvider), new ScopeReferences(context.Scope));
            services.Add(typeof(IXamlTypeResolver), new XamlTypeResolver(context.Namespaces, context.Assembly));
            return services;
        }

        private sealed class ScopeReferences : IReferenceProvider
        {
            private readonly INameScope scope;

            public ScopeReferences(INameScope scope)
            {
                this.scope = scope;
            }

            public object FindByName(string name) => scope.FindByName(name);
        }

        /// <summary>The value of "{prefix:Name positional, Property=Value, ...}" set on the member of the target.</summary>
        private static object MarkupValue(string text, object target, string member, Context context, List<object> parents)
        {
            string body = text.Substring(1, text.Length - 2).Trim();
            int space = body.IndexOfAny(new[] { ' ', '\t' });
            string name = space < 0 ? body : body.Substring(0, space);
            var positional = new List<string>();
            var named = new List<KeyValuePair<string, string>>();
            if (space >= 0)
            {
                // Parts are split at every comma and a value in braces is never evaluated as a
                // nested extension, so Converter={StaticResource c} is not resolved as it is in
                // the toolkit's parser.
                foreach (string part in body.Substring(space + 1).Split(','))
                {
                    string item = part.Trim();
                    if (item.Length == 0) continue;
                    int equals = item.IndexOf('=');
                    if (equals < 0) positional.Add(item);
                    else named.Add(new KeyValuePair<string, string>(item.Substring(0, equals).Trim(), item.Substring(equals + 1).Trim()));
                }
            }
            switch (name)
            {
                case "x:Null": return null;
                case "x:Static": return StaticMember(positional.FirstOrDefault() ?? named.First(n => n.Key == "Member").Value, context);
                case "x:Type": return ResolveType(positional.FirstOrDefault() ?? named.First(n => n.Key == "TypeName").Value, context);
                case "x:Reference": return Reference(positional.FirstOrDefault() ?? named.First(n => n.Key == "Name").Value, context);
                case "StaticResource": return StaticResource(positional.FirstOrDefault() ?? named.First(n => n.Key == "Key").Value, parents);
            }
            Type type = ResolveType(name == "Binding" ? "BindingExtension" : name, context);
            object extension = Activator.CreateInstance(type);
            if (positional.Count > 0)
            {
                // Only BindingExtension and ReferenceExtension accept a positional value here. The
                // toolkit maps that value to the property named by each extension's content
                // property.
                string first = extension is BindingExtension ? "Path" : extension is ReferenceExtension ? "Name" : null;
                if (first == null) throw new XamlParseException($"{name} takes no positional value");
                named.Insert(0, new KeyValuePair<string, string>(first, positional[0]));
            }
            foreach (KeyValuePair<string, string> pair in named)
            {
                (Type memberType, MemberInfo info) = MemberTypeOf(type, pair.Key);
                SetValue(extension, pair.Key, ConvertText(pair.Value, memberType, info, context));
            }
            if (!(extension is IMarkupExtension markup)) throw new XamlParseException($"{name} is no markup extension");
            return markup.ProvideValue(ServicesFor(target, member, context, parents));
        }

        private static object StaticResource(string key, List<object> parents)
        {
            // Only the enclosing elements' XamlResources are searched here, nearest first. The
            // toolkit's StaticResource also falls back to the application's resources.
            foreach (object owner in parents)
            {
                if (owner is Element element && element.XamlResources.TryGetValue(key, out object value)) return value;
            }
            throw new XamlParseException($"StaticResource not found for key {key}");
        }
    }
}
