/*
 * Translates interface strings into German or English using tables loaded once from an XML
 * resource embedded in the assembly. The static constructor fills both tables before the first
 * lookup. LocStr picks a table by the current thread's UI culture and looks the default text up in
 * it, returning that text unchanged when no translation applies.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Windows.Forms;
using System.Threading;

namespace IXRIMEX
{
    class Lang
    {
        private static Hashtable deDict;
        private static Hashtable enDict;

        static Lang()
        {
            deDict = new Hashtable();
            enDict = new Hashtable();
            LoadLang();    
        }

        /// <summary>
        /// The lookup key is def; a culture such as "de-AT" uses the German table, other
        /// non-English cultures get def back, and a present but empty translation also returns def.
        /// </summary>
        public static string LocStr(Type cls, string id, string def)
        {
            if (Thread.CurrentThread.CurrentUICulture.Name.StartsWith("de"))
            {
                if (deDict.ContainsKey(def))
                {
                    string trans = (string)deDict[def];
                    if(trans.Length <= 0)
                    {
                        return def;
                    }
                    else
                    {
                        return trans;
                    }
                }
            } 
            else if(Thread.CurrentThread.CurrentUICulture.Name.StartsWith("en"))
            {
                if (enDict.ContainsKey(def))
                {
                    string trans = (string)enDict[def];
                    if (trans.Length <= 0)
                    {
                        return def;
                    }
                    else
                    {
                        return trans;
                    }
                }
            }
            return def;
        }

        private static void LoadLang()
        {
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("IXRIMEX.Resources.IXRIMEXLanguage.xml"))
            {
                XmlDecode(stream);
            }
        }

        private static void XmlDecode(Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, the document does not load external DTDs or entities while
            // parsing.
            doc.XmlResolver = null;
            doc.Load(stream);
            XmlNode lang = doc.SelectSingleNode("IXRIMEX_Language");
            foreach(XmlNode entry in lang.SelectNodes("Entry"))
            {
                string def = null;
                string de = null;
                string en = null;
                XmlNode val;
                if ((val = entry.SelectSingleNode("Default")) != null)
                {
                    def = val.InnerText;
                }
                if ((val = entry.SelectSingleNode("en")) != null)
                {
                    en = val.InnerText;
                }
                if ((val = entry.SelectSingleNode("de")) != null)
                {
                    de = val.InnerText;
                }                
                // An entry needs both Default and the language element to enter that table; when
                // two entries share a Default text, the first one read is kept.
                if (def != null && de != null && !deDict.ContainsKey(def))
                {
                    deDict.Add(def, de);
                }
                if (def != null && en != null && !enDict.ContainsKey(def))
                {
                    enDict.Add(def, en);
                }
            }
        }
    }
}
