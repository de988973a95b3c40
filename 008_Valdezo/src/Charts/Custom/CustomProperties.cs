/*
 * Describes custom chart properties for style persistence: GenerateXmlStyle returns a Hashtable
 * holding XmlName under "Name" and the runtime type under "Type". RetrieveXmlStyle reads nothing
 * from the node and always reports success.
 */
using System;
using System.Collections;
using System.Xml;

using Valdezo.Glib.Styles;

namespace Valdezo.Charts.Custom {
    /// <summary>
    /// Summary description for CustomProperties.
    /// </summary>
    public class CustomProperties : Properties {

        #region Constructor
        public CustomProperties() {
        }
        #endregion

        #region XmlStyle
        public override IDictionary GenerateXmlStyle() {
            Hashtable tab = new Hashtable();
            tab.Add("Name",this.XmlName);
            tab.Add("Type",this.GetType());
            return tab;
        }

        public override bool RetrieveXmlStyle(XmlNode xmlDoc) {
            try {
                return true;
            }
            catch {
                return false;
            }
        }
        #endregion

    }
}
