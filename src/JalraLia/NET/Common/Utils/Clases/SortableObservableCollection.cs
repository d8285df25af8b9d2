/*
 * The observable list behind the device collections. It is ISerializable: GetObjectData keeps the
 * items as one array, which the serialization constructor reads back, and subclasses add their own
 * entries by overriding GetObjectData and chaining the constructor.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace JalraLia.NET.Common.Utils.Clases
{
    [Serializable]
    public class SortableObservableCollection<T> : ObservableCollection<T>, ISerializable
    {
        private const string ItemsName = "Items";

        public SortableObservableCollection()
        {
        }

        protected SortableObservableCollection(SerializationInfo info, StreamingContext context)
        {
            foreach (var item in (T[])info.GetValue(ItemsName, typeof(T[])))
            {
                Items.Add(item);
            }
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(ItemsName, this.ToArray());
        }
    }
}
