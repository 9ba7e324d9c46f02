/*
 * Loads frame styles from Styles.xml in Resources and keeps them in a dictionary keyed by style
 * name. The XML text is read once and cached. Each reload parses it again and merges the result
 * into Styles.
 */
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Modularity;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs._Common.Scripts
{
    [IocTypeMap(typeof(INinePatchStyleCollection), true, false)]
    public class NinePatchStyleCollection : Singleton<INinePatchStyleCollection,NinePatchStyleCollection>, INinePatchStyleCollection
    {

        const String XmlPath = "NinePatch/DataFiles/Styles.xml";
        const String XmlPathEditor = "/Resources/NinePatch/DataFiles/Styles.xml";

        Dictionary<string, FrameStyle> _styles = new Dictionary<string,FrameStyle>();

        string StylesXml;

        public Dictionary<string, FrameStyle> Styles {
            get {
                return _styles;
            }

            set {
                _styles = value;
            }
                
        }

        /// <summary>
        /// Resources.Load takes paths without an extension, so ".xml" is stripped to give
        /// "NinePatch/DataFiles/Styles". The text is cached after the first load, and a new
        /// XDocument is parsed on every call.
        /// </summary>
        XDocument GetConfigXml()
        {
            if(StylesXml == null)
            {
                TextAsset configXml = (TextAsset)Resources.Load(System.IO.Path.ChangeExtension(XmlPath, null), typeof(TextAsset));
                StylesXml = configXml.text;
            }

            return XDocument.Parse(StylesXml);
        }

        List<FrameStyle> InitStylesFromXml() {
            var styles = new List<FrameStyle>();
           

            var configXml = GetConfigXml();

            // Each child of the root element becomes one FrameStyle.
            foreach(var s in configXml.Root.Elements())
            {
                styles.Add(new FrameStyle(s));
            }


            return styles;
        }

    

        /// <summary>
        /// Merges rather than replaces: a style with an existing name overwrites it, the later of
        /// two duplicates in the file wins, and styles absent from the XML stay.
        /// </summary>
        public void ReloadStyles()
        {        
            var styles = InitStylesFromXml();
            foreach(var s in styles)
            {
                Styles[s.Name] = s;
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown name. Styles is empty until ReloadStyles runs
        /// or Styles is assigned.
        /// </summary>
        public FrameStyle GetStyle(string style)
        {
            return Styles[style];
        }

    }
}
