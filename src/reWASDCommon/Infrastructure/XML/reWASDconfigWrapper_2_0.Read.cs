/*
 * The entry points of the 2.0 profile reader: a 2.0 file, or 2.0 XML text held in memory. Both
 * hand the loaded rewasd root to ReadBindings, with the four default (unset) shift modificators.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificators;

namespace reWASDCommon.Infrastructure.XML
{
    public partial class reWASDconfigWrapper_2_0
    {
        /// <summary>
        /// A missing file or malformed XML throws to the caller.
        /// </summary>
        public bool ReadBindingsFromFile(string fileName, MainXBBindingCollection bindings)
        {
            return ReadBindings(reWASDConfigXML_2_0.rewasd.LoadFromFile(fileName), bindings, CreateDefaultShiftModificatorsCollection());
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
                var profile = (reWASDConfigXML_2_0.rewasd)new XmlSerializer(typeof(reWASDConfigXML_2_0.rewasd)).Deserialize(reader);
                return ReadBindings(profile, bindings, CreateDefaultShiftModificatorsCollection());
            }
            catch (Exception e)
            {
                exception = e;
                return false;
            }
        }

        /// <summary>
        /// One modificator per ShiftModificatorNum value, each pointing back at the dictionary.
        /// </summary>
        private static ShiftModificatorDictionary CreateDefaultShiftModificatorsCollection()
        {
            var shiftModificators = new ShiftModificatorDictionary();
            foreach (ShiftModificatorNum shiftModKey in Enum.GetValues(typeof(ShiftModificatorNum)))
            {
                shiftModificators.Add(shiftModKey, new ShiftModificator(shiftModificators, shiftModKey));
            }

            return shiftModificators;
        }
    }
}
