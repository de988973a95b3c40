/*
 * Contract for round-tripping an object's style through XML: export as a dictionary, import from a
 * node.
 */
using System.Collections;
using System.Xml;
using System.ComponentModel;

namespace Valdezo.Utils.Serialization
{
    public interface IStyleSerializer
    {
        IDictionary GenerateXmlStyle();

        bool RetrieveXmlStyle(XmlNode xmlDoc);

        /// <summary>
        /// Hidden from the property grid and from designer code serialization.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        string XmlName { get; set; }

        object[] IgnoreNode { get; set; }
    }
}
