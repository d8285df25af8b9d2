/*
 * The entry points of the 1.2 profile reader: a 1.2 file, or 1.2 XML text held in memory. Both
 * hand the loaded rewasd root to ReadBindings.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using XBEliteWPF.Infrastructure.KeyBindingsModel;

namespace reWASDCommon.Infrastructure.XML
{
    public partial class reWASDconfigWrapper_1_2
    {
        /// <summary>
        /// A missing file or malformed XML throws to the caller.
        /// </summary>
        public bool ReadBindingsFromFile(string fileName, MainXBBindingCollection bindings)
        {
            return ReadBindings(reWASDConfigXML_1_2.rewasd.LoadFromFile(fileName), bindings);
        }

        /// <summary>
        /// Any failure, malformed XML included, comes back in exception with false.
        /// </summary>
        public bool ReadBindingsFromXmlContent(string xmlContent, MainXBBindingCollection bindings, out Exception exception)
        {
            exception = null;
            try
            {
                using var reader = new StringReader(xmlContent);
                var profile = (reWASDConfigXML_1_2.rewasd)new XmlSerializer(typeof(reWASDConfigXML_1_2.rewasd)).Deserialize(reader);
                return ReadBindings(profile, bindings);
            }
            catch (Exception e)
            {
                exception = e;
                return false;
            }
        }
    }
}
