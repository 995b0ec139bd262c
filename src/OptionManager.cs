/*
 * Keeps settings as sections of named entries in an XmlDocument whose root element holds section
 * elements, each holding entry elements. An entry holds either plain text or, when marked with
 * type="List", one listentry child per item. One shared default instance sits behind the static
 * helpers, which read and write the configuration file and route typed gets and sets to the
 * instance methods. Every read goes through GetObject, which returns the entry's text as a list of
 * strings that each typed GetValue parses. Every write and removal raises a cancellable Changing
 * event before it acts and a Changed event after it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;
using System.Collections;
using System.Globalization;

namespace IXRIMEX
{
    /// <summary>
    /// Delegate declaration for the <see cref="OptionManager.Changing"/> event.
    /// </summary>
    public delegate void ProfileChangingHandler(object sender, ProfileChangingArgs e);

    /// <summary>
    /// Delegate declaration for the <see cref="OptionManager.Changed"/> event.
    /// </summary>
    public delegate void ProfileChangedHandler(object sender, ProfileChangedArgs e);

    /// <summary> 
    /// OptionManager holds a structure indexable by section names then
    /// entry names containing printable values. Entry names may have
    /// Any PRINTABLE character that is not '\\' (escape) or '=' (equals).
    /// Entry values may have any PRINTABLE character including '=' (equals).
    /// Values may NOT HAVE '\\' (escape) characters and may not have '\\'
    /// or '\n' (line feed) characters.
    /// </summary>
    public class OptionManager
    {
        /// <summary>
        /// Occurs when the profile content is about to be changed.
        /// </summary>
        public event ProfileChangingHandler Changing;

        /// <summary>
        /// Occurs when the profile content was changed.
        /// </summary>
        public event ProfileChangedHandler Changed;


        /// <summary>
        /// Stays null until it is set. While it is null, the parameterless SaveTo and ReadFrom do
        /// nothing and report success.
        /// </summary>
        private static string configFile;
        /// <summary>
        /// Created when the type is first used, with the default root name. Every static helper
        /// reads or writes this one instance.
        /// </summary>
        private static OptionManager defOpts = new OptionManager();

        private XmlDocument doc;
        private string m_name;
        private bool m_readOnly;
        private string rootName;

        // CONSTRUCTOR ============

        /// <summary>
        /// Creates an empty OptionManager
        /// </summary>
        public OptionManager()
            : this("IXRIMEX_Configuration")
        {
        }
        /// <summary>
        /// The document stays null until Read loads a file or the first SetValue creates it. Until
        /// then, getters return their defaults.
        /// </summary>
        public OptionManager(string rootName)
            : base()
        {
            this.rootName = rootName;
            doc = null;
        }

        /// <summary>
        /// Get the Options
        /// </summary>
        /// <returns></returns>
        public static OptionManager Opts()
        {
            return OptionManager.defOpts;
        }

        /// <summary>
        /// Get/Set Configuration file
        /// </summary>
        public static string ConfigFile
        {
            get
            {
                return configFile;
            }
            set
            {
                configFile = value;
            }
        }

        /// <summary>
        /// Saves the shared instance to ConfigFile. A null path succeeds without writing anything.
        /// </summary>
        public static bool SaveTo()
        {
            return SaveTo(OptionManager.ConfigFile);
        }

        public static bool SaveTo(string path)
        {
            return OptionManager.defOpts.Save(path);
        }

        public static bool ReadFrom()
        {
            return OptionManager.ReadFrom(OptionManager.ConfigFile);
        }

        /// <summary>
        /// Loads the shared instance from path, replacing all its current settings.
        /// </summary>
        public static bool ReadFrom(string path)
        {
            return OptionManager.defOpts.Read(path);
        }

        /// <summary>
        /// Add Values of an OptionManager to the default Option Manager
        /// </summary>
        /// <param name="om"></param>
        /// <returns></returns>
        public static bool AddOptions(OptionManager om)
        {
            // Copies each entry as a string through the string GetValue overload, so a list entry
            // in om contributes only its first item. Entries in the default instance that om lacks
            // are left alone, and the result is always true.
            string[] sections = om.GetSectionNames();
            if (sections == null)
                return true;
            foreach (string section in sections)
            {
                string[] entries = om.GetEntryNames(section);
                if (entries == null)
                    continue;
                foreach (string entry in entries)
                    OptionManager.SetVal(section, entry, om.GetValue(section, entry, ""));
            }
            return true;
        }

        public static bool AddVal(string section, string entry, object value, int maxElems)
        {
            return OptionManager.defOpts.AddValue(section, entry, value, maxElems);
        }
        public static bool SetVal(string section, string entry, object value)
        {
            return OptionManager.defOpts.SetValue(section, entry, value);
        }
        public static object GetValEnum(string section, string entry, Type enumType, Object defVal)
        {
            return OptionManager.defOpts.GetValueEnum(section, entry, enumType, defVal);
        }
        /// <summary>
        /// The overload is chosen by the type of defVal, so GetVal(s, e, 0) parses an int and
        /// GetVal(s, e, 0.0) parses a double from the same stored text.
        /// </summary>
        public static bool GetVal(string section, string entry, bool defVal)
        {
            return OptionManager.defOpts.GetValue(section, entry, defVal);
        }
        public static int GetVal(string section, string entry, int defVal)
        {
            return OptionManager.defOpts.GetValue(section, entry, defVal);
        }
        public static long GetVal(string section, string entry, long defVal)
        {
            return OptionManager.defOpts.GetValue(section, entry, defVal);
        }
        public static float GetVal(string section, string entry, float defVal)
        {
            return OptionManager.defOpts.GetValue(section, entry, defVal);
        }
        public static double GetVal(string section, string entry, double defVal)
        {
            return OptionManager.defOpts.GetValue(section, entry, defVal);
        }
        public static string GetVal(string section, string entry, string defVal)
        {
            return OptionManager.defOpts.GetValue(section, entry, defVal);
        }
        public static List<string> GetVal(string section, string entry, List<string> defVal)
        {
            return OptionManager.defOpts.GetValue(section, entry, defVal);
        }


        // Actions ============

        /// <summary>
        /// Save OptionManager to configuration file
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool Save(string path)
        {
            // A null path is treated as success and writes nothing.
            if (path == null)
                return true;

            try
            {
                // If nothing has been read or set yet, doc is null, and the exception lands in the
                // catch, which returns false.
                doc.Save(path);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Read OptionManager from Configuration File
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool Read(string path)
        {
            // A null path is treated as success and leaves the current settings unchanged.
            if (path == null)
                return true;

            try
            {
                // doc is replaced before Load runs, so a failed load discards the earlier settings
                // rather than keeping them.
                doc = new XmlDocument();
                // With no resolver, external resources such as DTDs referenced by the file are not
                // fetched during load.
                doc.XmlResolver = null;
                doc.Load(path);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Quotes a name for use inside an XPath predicate. Double quotes are used unless the name
        /// contains one, and single quotes are used unless it contains both kinds.
        /// </summary>
        static string XPathLiteral(string value)
        {
            if (value == null)
                return "\"\"";
            if (value.IndexOf('"') < 0)
                return "\"" + value + "\"";
            if (value.IndexOf('\'') < 0)
                return "'" + value + "'";
            // XPath has no escape character, so a name with both quote kinds is split at each
            // double quote and rebuilt with concat. For example, x'y"z becomes concat("x'y", '"',
            // "z").
            return "concat(\"" + value.Replace("\"", "\", '\"', \"") + "\")";
        }

        string GetSectionsPath(string section)
        {
            return "section[@name=" + XPathLiteral(section) + "]";
        }

        string GetEntryPath(string entry)
        {
            return "entry[@name=" + XPathLiteral(entry) + "]";
        }

        /// <summary>
        /// Remove an Entry
        /// </summary>
        /// <param name="section"></param>
        /// <param name="entry"></param>
        public void RemoveEntry(string section, string entry)
        {
            if (doc == null)
                return;

            XmlElement root = doc.DocumentElement;
            if (root == null)
                return;

            // If several sections or entries share a name, SelectSingleNode takes the first in
            // document order.
            XmlNode entryNode = root.SelectSingleNode(GetSectionsPath(section) + "/" + GetEntryPath(entry));
            // A missing entry is ignored silently and raises no events.
            if (entryNode == null)
                return;

            // A Changing handler can veto the removal, and then nothing is removed and no Changed
            // event follows.
            if (!RaiseChangeEvent(true, ProfileChangeType.RemoveEntry, section, entry, null))
                return;

            entryNode.ParentNode.RemoveChild(entryNode);

            RaiseChangeEvent(false, ProfileChangeType.RemoveEntry, section, entry, null);
        }

        /// <summary>
        /// Remove a section
        /// </summary>
        /// <param name="section"></param>
        public void RemoveSection(string section)
        {
            if (doc == null)
                return;

            XmlElement root = doc.DocumentElement;
            if (root == null)
                return;

            XmlNode sectionNode = root.SelectSingleNode(GetSectionsPath(section));
            if (sectionNode == null)
                return;

            // Removes the whole section element with all its entries, subject to the same veto as
            // RemoveEntry.
            if (!RaiseChangeEvent(true, ProfileChangeType.RemoveSection, section, null, null))
                return;

            root.RemoveChild(sectionNode);

            RaiseChangeEvent(false, ProfileChangeType.RemoveSection, section, null, null);
        }

        /// <summary>
        /// Check if an entry exists
        /// </summary>
        /// <param name="section"></param>
        /// <param name="entry"></param>
        /// <returns></returns>
        public bool HasEntry(string section, string entry)
        {
            // Compares names exactly, using case-sensitive ordinal equality, by scanning every
            // entry name in the section.
            string[] entries = GetEntryNames(section);
            if (entries == null)
                return false;
            return Array.IndexOf(entries, entry) >= 0;
        }

        /// <summary>
        /// Check if a section exists
        /// </summary>
        /// <param name="section"></param>
        /// <returns></returns>
        public bool HasSection(string section)
        {
            // Lists every section name and scans it, so the cost grows with the number of
            // sections.
            string[] sections = GetSectionNames();
            if (sections == null)
                return false;
            return Array.IndexOf(sections, section) >= 0;
        }

        // Properties ============

        /// <summary>
        /// Get all the entries in a section
        /// </summary>
        /// <param name="section"></param>
        /// <returns></returns>
        public string[] GetEntryNames(string section)
        {
            // The HasSection check also guarantees that doc and its root exist before they are
            // used below.
            if (!HasSection(section))
                return null;

            XmlElement root = doc.DocumentElement;
            // Only entries carrying a name attribute are listed. If two sections share the name,
            // the entries of both are returned together.
            XmlNodeList entryNodes = root.SelectNodes(GetSectionsPath(section) + "/entry[@name]");
            if (entryNodes == null)
                return null;

            string[] entryNames = new string[entryNodes.Count];

            int i = 0;
            foreach (XmlNode entry in entryNodes)
            {
                entryNames[i++] = entry.Attributes["name"].Value;
            }

            return entryNames;
        }

        /// <summary>
        /// Get all the sections in an OptionManager
        /// </summary>
        /// <returns></returns>
        public string[] GetSectionNames()
        {
            // Returns null when no document or root exists, and an empty array when the root has
            // no named sections.
            if (doc == null)
                return null;

            XmlElement root = doc.DocumentElement;
            if (root == null)
                return null;

            XmlNodeList sectionNodes = root.SelectNodes("section[@name]");
            if (sectionNodes == null)
                return null;

            string[] sectionNames = new string[sectionNodes.Count];
            int i = 0;
            foreach (XmlNode section in sectionNodes)
            {
                sectionNames[i++] = section.Attributes["name"].Value;
            }

            return sectionNames;
        }


        /// <summary>
        /// Add a new option to the OptionManager
        /// </summary>
        /// <param name="section">Name of section of Entry</param>
        /// <param name="entry">Name of Entry</param>
        /// <param name="value">Printable Value</param>
        /// <returns></returns>
        public bool AddValue(string section, string entry, object value,int maxElems)
        {
            // Keeps a most-recent-first list. For example, with ["b","a","c"] stored, adding "a"
            // with maxElems 2 inserts it at the front to give ["a","b","a","c"], removes the later
            // "a" to give ["a","b","c"], and trims to ["a","b"]. A stored plain value is read as a
            // one-item list.
            List<string> lst = GetValue(section, entry, new List<string>());
            lst.Insert(0, (string)Convert.ChangeType(value, typeof(string)));
            // For each item, every later copy is removed before moving on, so only the first,
            // newest occurrence of each value remains.
            for (int i = 0; i < lst.Count-1; )
            {
                int n;
                while ((n = lst.IndexOf(lst[i], i + 1)) >= 0)
                    lst.RemoveAt(n);
                i++;
            }
            // A maxElems of zero or less means no limit.
            if (maxElems > 0 && lst.Count > maxElems)
                lst.RemoveRange(maxElems, lst.Count - maxElems);
            return SetValue(section, entry, lst);
        }

        public bool SetValue(string section, string entry, object value)
        {
            // Locking this serialises SetValue and GetObject on this instance.
            lock (this)
            {
                // A null value means removal. It raises the RemoveEntry events, not the SetValue
                // ones.
                if (value == null)
                {
                    RemoveEntry(section, entry);
                    return true;
                }

                // The veto is checked before the document is created or touched, so a cancelled
                // set returns false and leaves everything unchanged.
                if (!RaiseChangeEvent(true, ProfileChangeType.SetValue, section, entry, value))
                    return false;

                // The first write into an empty manager creates the document with an XML
                // declaration. The root element, named after rootName, is added below.
                if (doc == null)
                {
                    doc = new XmlDocument();
                    doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", "yes"));
                }

                XmlElement root = doc.DocumentElement;
                if (root == null)
                    root = (XmlElement)doc.AppendChild(doc.CreateElement(rootName));
                XmlNode sectionNode = root.SelectSingleNode(GetSectionsPath(section));
                // A missing section or entry is created on demand, so SetValue never fails for
                // lack of structure.
                if (sectionNode == null)
                {
                    XmlElement s = doc.CreateElement("section");
                    XmlAttribute sa = doc.CreateAttribute("name");
                    sa.Value = section;
                    s.Attributes.Append(sa);
                    sectionNode = root.AppendChild(s);
                }

                XmlNode entryNode = sectionNode.SelectSingleNode(GetEntryPath(entry));
                if (entryNode == null)
                {
                    XmlElement e = doc.CreateElement("entry");
                    XmlAttribute ea = doc.CreateAttribute("name");
                    ea.Value = entry;
                    e.Attributes.Append(ea);
                    entryNode = sectionNode.AppendChild(e);
                }

                // Only List<string> and List<double> are stored as lists. Any other value,
                // including other collection types, goes through the scalar branch below.
                if (value is List<string> || value is List<double>)
                {
                    // RemoveAll also strips attributes, so the name attribute has to be added back
                    // along with type="List".
                    entryNode.RemoveAll();
                    XmlAttribute a;
                    a = doc.CreateAttribute("name");
                    a.Value = entry;
                    entryNode.Attributes.Append(a);
                    a = doc.CreateAttribute("type");
                    a.Value = "List";
                    entryNode.Attributes.Append(a);
                    // IEnumerable has a single method, so the first target method in the map is
                    // the list's GetEnumerator. It is invoked by reflection to walk the items.
                    InterfaceMapping enumerableMap = value.GetType().GetInterfaceMap(typeof(IEnumerable));
                    IEnumerator e = (IEnumerator)enumerableMap.TargetMethods[0].Invoke(value, new object[0] { });
                    while (e.MoveNext())
                    {
                        XmlElement c = doc.CreateElement("listentry");
                        c.InnerText = (string)Convert.ChangeType(e.Current,typeof(string),CultureInfo.InvariantCulture);
                        entryNode.AppendChild(c);
                    }
                }
                else
                {
                    // Conversion uses the invariant culture, so 2.5 is stored as "2.5" and true as
                    // "True", which the typed getters then parse back.
                    entryNode.Attributes.RemoveNamedItem("type");
                    entryNode.InnerText = (string)Convert.ChangeType(value, typeof(string),CultureInfo.InvariantCulture);
                }
                // Changed is raised only after the document has been updated.
                RaiseChangeEvent(false, ProfileChangeType.SetValue, section, entry, value);
                return true;
            }
        }

        List<string> GetObject(string section, string entry)
        {
            lock (this)
            {
                List<string> vals = new List<string>();
                try
                {
                    // When doc is still null, this access throws. The catch turns that into null,
                    // which sends every getter to its default.
                    XmlElement root = doc.DocumentElement;
                    if (root == null)
                        return null;
                    XmlNode entryNode = root.SelectSingleNode(GetSectionsPath(section) + "/" + GetEntryPath(entry));
                    if (entryNode == null)
                        return null;
                    // A list entry yields one string per listentry child. Any other entry yields
                    // its text as a single item.
                    XmlAttribute ea = entryNode.Attributes["type"];
                    if (ea != null && ea.Value == "List")
                    {
                        foreach (XmlElement n in entryNode.SelectNodes("listentry"))
                        {
                            vals.Add(n.InnerText);
                        }
                    }
                    else
                    {
                        vals.Add(entryNode.InnerText);
                    }
                    return vals;
                }
                catch
                {
                    return null;
                }
            }
        }

        public object GetValueEnum(string section, string entry, Type enumType, Object defVal)
        {
            List<string> obj;
            if ((obj = GetObject(section, entry)) != null && obj.Count > 0)
            {
                // Enum.Parse is case-sensitive, and an unknown name throws ArgumentException
                // rather than falling back to defVal.
                return Enum.Parse(enumType, obj[0]);
            }
            return defVal;
        }

        public string GetValue(string section, string entry, string defVal)
        {
            List<string> obj;
            if ((obj = GetObject(section, entry)) != null && obj.Count > 0)
            {
                // Gives the first item of the stored value, so a list entry yields only its first
                // listentry.
                return obj[0];
            }
            return defVal;
        }

        public bool GetValue(string section, string entry, bool defVal)
        {
            List<string> obj;
            bool res;
            // Anything that Boolean.TryParse rejects, such as "1" or "yes", yields defVal.
            if ((obj = GetObject(section, entry)) != null && obj.Count > 0 && Boolean.TryParse(obj[0],out res))
            {
                return res;
            }
            return defVal;
        }

        public int GetValue(string section, string entry, int defVal)
        {
            List<string> obj;
            Int32 res;
            // Parsing uses the invariant culture. Text that is not a whole number, or that is out
            // of Int32 range, yields defVal.
            if ((obj = GetObject(section, entry)) != null && obj.Count > 0 && Int32.TryParse(obj[0],NumberStyles.Integer,CultureInfo.InvariantCulture,out res))
            {
                return res;
            }
            return defVal;
        }
        public long GetValue(string section, string entry, long defVal)
        {
            List<string> obj;
            Int64 res;
            if ((obj = GetObject(section, entry)) != null && obj.Count > 0 && Int64.TryParse(obj[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out res))
            {
                return res;
            }
            return defVal;
        }
        public float GetValue(string section, string entry, float defVal)
        {
            List<string> obj;
            float res;
            // With the invariant culture, "3.5" parses but "3,5" does not, and the latter yields
            // defVal.
            if ((obj = GetObject(section, entry)) != null && obj.Count > 0 && Single.TryParse(obj[0],NumberStyles.Float ,CultureInfo.InvariantCulture,out res))
            {
                return res;
            }
            return defVal;
        }
        public double GetValue(string section, string entry, double defVal)
        {
            List<string> obj;
            double res;
            if ((obj = GetObject(section, entry)) != null && obj.Count > 0 && Double.TryParse(obj[0], NumberStyles.Float, CultureInfo.InvariantCulture, out res))
            {
                return res;
            }
            return defVal;
        }
        /// <summary>
        /// Returns the stored list itself rather than defVal when the entry exists. A plain entry
        /// comes back as a one-item list.
        /// </summary>
        public List<string> GetValue(string section, string entry,List<string> defVal)
        {
            List<string> obj;
            if ((obj = GetObject(section, entry)) != null)
            {
                return obj;
            }
            return defVal;
        }

        /// <summary>
        /// Raises the <see cref="Changing"/> or <see cref="Changed"/> event if handlers are attached.
        /// </summary>
        /// <param name="changing"><b>true</b> in case the value of a section, an entry is going to be
        /// removed or changed, <b>false</b> when it has already been removed or changed.</param>
        /// <param name="changeType">The kind of change.</param>
        /// <param name="section">Section the <i>entry</i> belongs to.</param>
        /// <param name="entry">The entry to be changed/removed, or <see langword="null"/> for a section.</param>
        /// <param name="value">The new value in case of <see cref="ProfileChangeType.SetValue"/>,
        /// <see langword="null"/> otherwise.</param>
        /// <returns><b>false</b> if a handler cancelled the change.</returns>
        protected bool RaiseChangeEvent(bool changing, ProfileChangeType changeType, string section, string entry, object value)
        {
            // Returns true at once when no Changing handlers are attached. Otherwise it returns
            // false exactly when a handler set Cancel.
            if (changing)
            {
                if (Changing == null)
                    return true;

                ProfileChangingArgs e = new ProfileChangingArgs(changeType, section, entry, value);
                OnChanging(e);
                return !e.Cancel;
            }
            else
            {
                if (Changed != null)
                    OnChanged(new ProfileChangedArgs(changeType, section, entry, value));
                return true;
            }
        }

        /// <summary>
        /// Raises the <see cref="Changing"/> event.
        /// </summary>
        /// <param name="e">The <see cref="ProfileChangingArgs"/> instance containing the event data.</param>
        protected virtual void OnChanging(ProfileChangingArgs e)
        {
            if (Changing == null)
                return;

            // Handlers are called one by one, so the first one to set Cancel stops the call chain,
            // and later handlers never see the change.
            foreach (Delegate delegateInvoker in Changing.GetInvocationList())
            {
                ProfileChangingHandler myDelegate = (ProfileChangingHandler)delegateInvoker;
                myDelegate(this, e);

                // If the event was cancelled by the handler, do not process it further
                if (e.Cancel)
                    break;
            }
        }

        /// <summary>
        /// Raises the <see cref="Changed"/> event.
        /// </summary>
        /// <param name="e">The <see cref="ProfileChangedArgs"/> instance containing the event data.</param>
        protected virtual void OnChanged(ProfileChangedArgs e)
        {
            // Every Changed handler is called. These events cannot cancel anything because the
            // change has already happened.
            if (Changed != null)
                Changed(this, e);
        }

    }

    /// <summary>
    /// Simple event args object, added string fields identifying the file or call section.
    /// </summary>
    public class ProfileChangedArgs : System.EventArgs
    {
        // private fields ============
        private readonly ProfileChangeType m_changeType;
        /// <summary>
        /// These readonly fields are set once in the constructor, so the arguments cannot change
        /// while handlers run.
        /// </summary>
        private readonly string m_section;
        private readonly string m_entry;
        private readonly object m_value;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfileChangedArgs"/> class.
        /// </summary>
        /// <param name="changeType">The change type.</param>
        /// <param name="section">The name of the section affected.</param>
        /// <param name="entry">The entry affected.</param>
        /// <param name="value">The new value of the entry.</param>
        public ProfileChangedArgs(ProfileChangeType changeType, string section, string entry, object value)
        {
            this.m_changeType = changeType;
            this.m_section = section;
            this.m_entry = entry;
            this.m_value = value;
        }

        /// <summary>
        /// Gets the <see cref="ProfileChangeType"/>.
        /// </summary>
        /// <value>The type of the change.</value>
        public ProfileChangeType ChangeType { get { return m_changeType; } }

        /// <summary>
        /// Gets the Section affected by the operation.
        /// </summary>
        /// <value>The name of the section affected.</value>
        public string Section { get { return m_section; } }

        /// <summary>
        /// Gets the name of the entry affected by the operation.
        /// </summary>
        /// <value>The name of the entry affected.</value>
        public string Entry { get { return m_entry; } }

        /// <summary>
        /// Gets the new content of the entry.
        /// </summary>
        /// <value>The new value of the operation if the operation was
        /// <see cref="ProfileChangeType.SetValue"/>; <see langword="null"/> otherwise.</value>
        public object Value { get { return m_value; } }
    }

    /// <summary>
    /// Simple event args object derived from the base class, added a cancel property.
    /// </summary>
    public class ProfileChangingArgs : ProfileChangedArgs
    {
        // private fields ============
        private bool m_cancel;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfileChangingArgs"/> class.
        /// </summary>
        /// <param name="changeType">Type of the change.</param>
        /// <param name="section">The section affected.</param>
        /// <param name="entry">The entry affected.</param>
        /// <param name="value">The value of the entry.</param>
        public ProfileChangingArgs(ProfileChangeType changeType, string section, string entry, object value)
            : base(changeType, section, entry, value)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ProfileChangingArgs"/> event is cancel.
        /// </summary>
        /// <value><c>true</c> if cancel; otherwise, <c>false</c>.</value>
        public bool Cancel { get { return m_cancel; } set { m_cancel = value; } }
    }

    /// <summary>
    /// Kind of change reported by the Changing and Changed events.
    /// </summary>
    public enum ProfileChangeType
    {
        SetValue,
        RemoveEntry,
        RemoveSection
    }
}
