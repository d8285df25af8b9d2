/*
 * Holds the bindable relations shown in the app and converts the whole list to and from the model
 * collection used for saving, one relation at a time. Both copy methods append to their target
 * without clearing it first and skip, with no error, any relation that fails validation.
 */
using System.Collections.ObjectModel;
using reWASDCommon.Infrastructure.Enums;
using reWASDProtocol.Infrastructure.Enums;
using XBEliteWPF.Infrastructure.ExternalDevices;

namespace XBEliteWPF.Infrastructure.ExternalDeviceRelations
{
    public class ExternalDeviceRelationsCollection : ObservableCollection<ExternalDeviceRelation>
    {
        #region **constructors
        public ExternalDeviceRelationsCollection() : base() {}
        public ExternalDeviceRelationsCollection(ObservableCollection<ExternalDeviceRelation> collection) : base(collection) {}
        #endregion

        #region **methods
        public void CopyFromModel(XBEliteWPF.Infrastructure.ExternalDeviceRelationsModel.ExternalDeviceRelationsCollection model)
        {
            foreach (var item_model in model)
            {
                // Filters out the same incomplete entries that
                // ExternalDeviceRelation.CopyFromModel rejects, so no relation object is created
                // for them.
                if (item_model.ExternalDeviceType == ExternalDeviceType.NotExist || string.IsNullOrEmpty(item_model.ControllerId) || string.IsNullOrEmpty(item_model.GameName) || string.IsNullOrEmpty(item_model.ConfigName))
                    continue;

                var item = new ExternalDeviceRelation();
                if (item.CopyFromModel(item_model))
                    this.Add(item);
            }
        }
        public void CopyToModel(XBEliteWPF.Infrastructure.ExternalDeviceRelationsModel.ExternalDeviceRelationsCollection model)
        {
            foreach (var item in this)
            {
                var item_model = new ExternalDeviceRelationsModel.ExternalDeviceRelation();
                if (item.CopyToModel(item_model))
                    model.Add(item_model);
            }
        }
        public void Dispose()
        {
            foreach (var item in this)
            {
                // Each relation releases its parts before the list is emptied.
                item.Dispose();
            }
            this.Clear();
        } 
        #endregion
    }
}
