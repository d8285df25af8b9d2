/*
 * Something that holds the controller collections a profile targets (this model's
 * ControllerProfileInfoCollection), so that CalculateID can build the ID string of all of them.
 */
namespace reWASDCommon.DataModels.ControllerProfileInfo
{
    public interface IControllerProfileInfoCollectionContainer
    {
        ControllerProfileInfoCollection[] ControllerProfileInfoCollections { get; }
    }
}
