/*
 * StringDictionary that XmlSerializer can read and write as a flat list of Pair elements with Name
 * and Value attributes, and that its TypeConverter can build from a semicolon-separated string.
 * ReadXml consumes child nodes until the closing tag named after the runtime type, then steps past
 * it.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TeachBench.Base.Behaviors
{
    [TypeConverter(typeof(SerializableStringDictionaryConverter))]
    public class SerializableStringDictionary : StringDictionary, IXmlSerializable
    {
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // An empty element carries no pairs; reading past it leaves the reader on the
            // following node.
            if (reader.IsEmptyElement) { reader.Read(); return; }
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == GetType().Name) { reader.Read(); break; }
                string key = reader["Name"];
                // A node without a Name attribute is rejected instead of being stored under a null
                // key.
                if (key == null) throw new System.FormatException();
                string value = reader["Value"];
                // The indexer overwrites an existing entry, so with a repeated Name the last value
                // wins.
                this[key] = value;
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            foreach (System.Collections.DictionaryEntry pair in this)
            {
                writer.WriteStartElement("Pair");
                writer.WriteAttributeString("Name", (string)pair.Key);
                writer.WriteAttributeString("Value", (string)pair.Value);
                writer.WriteEndElement();
            }
        }
    }
}
