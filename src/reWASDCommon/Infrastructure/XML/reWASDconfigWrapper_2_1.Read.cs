/*
 * The entry points of the 2.1 profile reader: a 2.1 file, or 2.1 XML text held in memory. Both
 * hand the loaded rewasd root to ReadBindings.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using XBEliteWPF.Infrastructure.KeyBindingsModel;

namespace reWASDCommon.Infrastructure.XML
{
    public partial class reWASDconfigWrapper_2_1
    {
        /// <summary>
        /// A missing file or malformed XML throws to the caller.
        /// </summary>
        public bool ReadBindingsFromFile(string fileName, MainXBBindingCollection bindings)
        {
            return ReadBindings(reWASDConfigXML_2_1.rewasd.LoadFromFile(fileName), bindings);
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
                var profile = (reWASDConfigXML_2_1.rewasd)new XmlSerializer(typeof(reWASDConfigXML_2_1.rewasd)).Deserialize(reader);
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
