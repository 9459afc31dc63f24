// Replaces the author's LR library for this program: XML reading helpers.
using System.Globalization;
using System.Xml;

namespace LR.Xml
    {
    public static class XmlLib
        {
        #region public

        public static XmlDocument LoadFile (string path)
            {
            XmlDocument doc = new XmlDocument ();

            doc.Load (path);
            return doc;
            }

        // An absent attribute gives "".
        public static string GetAttr (XmlNode node, string name)
            {
            XmlAttribute attr = node.Attributes [name];

            return attr == null ? "" : attr.Value;
            }

        // An absent attribute gives the default.
        public static int GetAttr (XmlNode node, string name, int defaultValue)
            {
            XmlAttribute attr = node.Attributes [name];

            return attr == null ? defaultValue : int.Parse (attr.Value, CultureInfo.InvariantCulture);
            }

        // The inner text of the first match, "" when none.
        public static string GetXpathText (XmlNode node, string xpath)
            {
            XmlNode found = node.SelectSingleNode (xpath);

            return found == null ? "" : found.InnerText;
            }

        #endregion
        }
}
