/*
 * Turns XML context files into object definitions and listener definitions. Parse() loads each
 * file the subclass names as a TextAsset from Resources and parses it, yielding once per file so a
 * coroutine spreads the work over frames. Parse(string) walks the root's children and dispatches
 * on object, scope and listener. Their arg and property children become ValueDefinitions. Any
 * unknown element, missing required attribute or unknown class throws an XmlException carrying the
 * line number. Definitions and Listeners build up across files and calls, and nothing here clears
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using log4net;
using UnityEngine;
using Calnorex.Commons.Injection.Definitions;

namespace Calnorex.Commons.Injection.Parsers
{
    /// <summary>
    /// Reads the context definitions from XML text files in the resources:
    /// <code>
    /// &lt;context&gt;
    ///   &lt;object id="worldSwitcher" class="WorldSwitcher" [lazy="true"] [singleton="false"] [scene="true"]&gt;
    ///     &lt;arg value="..."/&gt; | &lt;arg ref="id"/&gt;
    ///     &lt;property name="WorldsScopes"&gt;&lt;list&gt;&lt;object class="..."&gt;...&lt;/object&gt;&lt;/list&gt;&lt;/property&gt;
    ///   &lt;/object&gt;
    ///   &lt;listener source="applicationManager" event="applicationReloaded" handler="OnApplicationReloaded"/&gt;
    ///   &lt;scope name="Combat"&gt; objects built when the scope loads &lt;/scope&gt;
    /// &lt;/context&gt;
    /// </code>
    /// A value is a value or ref attribute, or an inner list, object, value or ref element. Classes
    /// are named by their full name.
    /// </summary>
    public abstract class ContextParser
    {
        /// <summary>
        /// A single logger, named after ContextParser, is shared by every subclass.
        /// </summary>
        protected static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected ContextParser()
        {
            Definitions = new List<ObjectDefinition>();
            Listeners = new List<ListenerDefinition>();
        }

        public List<ObjectDefinition> Definitions { get; private set; }

        public List<ListenerDefinition> Listeners { get; private set; }

        /// <summary>
        /// Resource paths of the definition files, without extension.
        /// </summary>
        protected abstract IEnumerable<string> GetFilenames();

        /// <summary>
        /// Reads each file, one a frame.
        /// </summary>
        public IEnumerator Parse()
        {
            foreach (string filename in GetFilenames())
            {
                TextAsset asset = Resources.Load<TextAsset>(filename);
                if (asset == null)
                {
                    // A missing file ends the enumeration with an exception instead of being
                    // skipped, so the files after it are not parsed.
                    throw new ArgumentException("Context definitions not found: " + filename);
                }
                log.InfoFormat("Parse context definitions {0}", filename);
                Parse(asset.text);
                // Yields after each file, so n files take n frames when run as a coroutine.
                yield return null;
            }
        }

        public void Parse(string xml)
        {
            // SetLineInfo keeps line numbers on the elements so Error can report where a bad
            // element sits.
            XElement root = XDocument.Parse(xml, LoadOptions.SetLineInfo).Root;
            foreach (XElement element in root.Elements())
            {
                switch (element.Name.LocalName)
                {
                    case "object":
                        Definitions.Add(ParseObject(element, null));
                        break;
                    case "scope":
                        // Only object children of a scope are read, each tagged with the scope
                        // name; any other child of a scope is ignored without error.
                        string scope = Required(element, "name");
                        foreach (XElement scopeObject in element.Elements("object"))
                        {
                            Definitions.Add(ParseObject(scopeObject, scope));
                        }
                        break;
                    case "listener":
                        Listeners.Add(new ListenerDefinition(Required(element, "source"), Required(element, "event"), Required(element, "handler")));
                        break;
                    default:
                        throw Error(element, "Unknown element");
                }
            }
        }

        protected ObjectDefinition ParseObject(XElement element, string scope)
        {
            // id is optional, so an object may have a null id. class is required and resolved to a
            // Type at once, so a wrong class name fails while parsing.
            ObjectDefinition definition = new ObjectDefinition((string)element.Attribute("id"), ResolveType(element, Required(element, "class")));
            definition.Scope = scope;
            // Defaults are singleton true, lazy false and scene false. The bool? casts accept
            // "true", "false", "1" or "0" and throw a FormatException on any other text.
            definition.Singleton = (bool?)element.Attribute("singleton") ?? true;
            definition.Lazy = (bool?)element.Attribute("lazy") ?? false;
            definition.FromScene = (bool?)element.Attribute("scene") ?? false;
            definition.InitMethod = (string)element.Attribute("init-method");
            foreach (XElement child in element.Elements())
            {
                switch (child.Name.LocalName)
                {
                    case "arg":
                        // Args are added in document order.
                        definition.ConstructorArgs.Add(ParseValue(child));
                        break;
                    case "property":
                        definition.Properties.Add(new KeyValuePair<string, ValueDefinition>(Required(child, "name"), ParseValue(child)));
                        break;
                    default:
                        throw Error(child, "Unknown element");
                }
            }
            return definition;
        }

        /// <summary>
        /// The value of an arg or property element.
        /// </summary>
        protected ValueDefinition ParseValue(XElement element)
        {
            // A value attribute wins over a ref attribute when both are present. Child elements
            // are looked at only when neither attribute exists.
            if (element.Attribute("value") != null)
            {
                return new ValueDefinition { Literal = (string)element.Attribute("value") };
            }
            if (element.Attribute("ref") != null)
            {
                return new ValueDefinition { Ref = (string)element.Attribute("ref") };
            }
            foreach (XElement child in element.Elements())
            {
                // Only the first child element is used; any others after it are ignored.
                return ParseElement(child);
            }
            throw Error(element, "No value");
        }

        private ValueDefinition ParseElement(XElement element)
        {
            switch (element.Name.LocalName)
            {
                case "value":
                    // element.Value joins the text of the element and all its descendants.
                    return new ValueDefinition { Literal = element.Value };
                case "ref":
                    return new ValueDefinition { Ref = Required(element, "id") };
                case "object":
                    // An inner object belongs to the one whose value it is: built with it, each time.
                    ObjectDefinition inner = ParseObject(element, null);
                    // Forced to non-singleton even when the inner element says singleton="true".
                    inner.Singleton = false;
                    return new ValueDefinition { Object = inner };
                case "list":
                    List<ValueDefinition> list = new List<ValueDefinition>();
                    foreach (XElement child in element.Elements())
                    {
                        // Items recurse through ParseElement, so they must be value, ref, object
                        // or list elements, and lists may nest.
                        list.Add(ParseElement(child));
                    }
                    return new ValueDefinition { List = list };
                default:
                    throw Error(element, "Unknown value");
            }
        }

        /// <summary>
        /// Looks the class up in the game's assembly first, then in the others loaded.
        /// </summary>
        protected virtual Type ResolveType(XElement element, string name)
        {
            // Assembly.GetType returns null for an unknown name instead of throwing. If two
            // assemblies define the same full name, the game's assembly wins, then the first one
            // in GetAssemblies order.
            Type type = typeof(ContextParser).Assembly.GetType(name);
            if (type != null)
            {
                return type;
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(name);
                if (type != null)
                {
                    return type;
                }
            }
            throw Error(element, "Unknown class " + name);
        }

        private static string Required(XElement element, string attribute)
        {
            // An empty attribute counts as present; only an absent one fails.
            string value = (string)element.Attribute(attribute);
            if (value == null)
            {
                throw Error(element, "Missing attribute " + attribute);
            }
            return value;
        }

        private static XmlException Error(XElement element, string message)
        {
            IXmlLineInfo info = element;
            return new XmlException(string.Format("{0} in <{1}> at line {2}", message, element.Name.LocalName, info.LineNumber), null, info.LineNumber, info.LinePosition);
        }
    }
}
