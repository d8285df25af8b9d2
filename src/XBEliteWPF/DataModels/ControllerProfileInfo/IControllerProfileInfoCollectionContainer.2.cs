/*
 * Lets an object expose its array of profile info collections, which callers can read or replace.
 */
namespace XBEliteWPF.DataModels.ControllerProfileInfo
{
    public interface IControllerProfileInfoCollectionContainer
    {
        ControllerProfileInfoCollection[] ControllerProfileInfoCollections { get; set; }
    }
}
