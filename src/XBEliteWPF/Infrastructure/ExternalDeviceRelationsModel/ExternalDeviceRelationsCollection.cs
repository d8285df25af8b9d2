/*
 * Holds the flat relation records and saves or loads them as JSON through
 * ExternalDeviceRelationsJSON_1_0; both methods return that helper's success flag, and Deserialize
 * fills this same collection instance.
 */
using System.Collections.ObjectModel;
using reWASDCommon.Infrastructure.Enums;
using reWASDProtocol.Infrastructure.Enums;

namespace XBEliteWPF.Infrastructure.ExternalDeviceRelationsModel
{
    public class ExternalDeviceRelationsCollection : ObservableCollection<ExternalDeviceRelation>
    {
        #region **constructors
        public ExternalDeviceRelationsCollection() : base() { }
        public ExternalDeviceRelationsCollection(ObservableCollection<ExternalDeviceRelation> collection) : base(collection) { }
        #endregion

        #region **methods
        public bool Serialize(string filePath)
        {
            ExternalDeviceRelationsJSON_1_0 json = new ExternalDeviceRelationsJSON_1_0();
            return json.SaveRelationsToFile(filePath, this);            
        }
        public bool Deserialize(string filePath)
        {
            ExternalDeviceRelationsJSON_1_0 json = new ExternalDeviceRelationsJSON_1_0();
            return json.ReadRelationsFromFile(filePath, this);
        }
        
        public void Dispose()
        {
            // Only empties the list; the records hold plain values with nothing to release.
            this.Clear();
        }
        #endregion
    }
}
