using System;
using System.IO;
using System.Xml.Serialization;

namespace MakeMyMail
{
    /// <summary>
    /// Writes a value to an XML file and reads it back, as RuleManager does with its rule list.
    /// </summary>
    public class XmlFileSerializer<T>
    {
        private XmlSerializer serializer = new XmlSerializer(typeof(T));

        public void Serialize(string filename, T value)
        {
            using (FileStream stream = new FileStream(filename, FileMode.Create))
            {
                serializer.Serialize(stream, value);
            }
        }

        public T Deserialize(string filename)
        {
            using (FileStream stream = new FileStream(filename, FileMode.Open))
            {
                return (T)serializer.Deserialize(stream);
            }
        }
    }
}
