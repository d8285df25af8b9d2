/*
 * Gives view models reflection-based ISerializable support. GetObjectData stores every public,
 * writable, non-indexed property by name, and the protected constructor copies each stored entry
 * back into the property of the same name. Properties marked NonSerialized or
 * NonSerializedProperty are skipped on both sides, and AdditionalParameters is stored like any
 * other property.
 */
using System.Runtime.Serialization;
using JalraLia.NET.Base.Utils;
using JalraLia.NET.Base.Utils.Attributes;
using JalraLia.NET.Base.ViewModel.BindableBase;

namespace reWASDCommon.ViewModel.Base
{
    [Serializable]
    public class BaseSerializable : ZBindableBase, ISerializable
    {
        #region Additional parameters

        /// <summary>
        /// Initialized so the extension helpers can index it without a null check; assigning null
        /// through the setter makes those helpers throw.
        /// </summary>
        public Dictionary<string, string> AdditionalParameters { get; set; } = new Dictionary<string, string>();

        #endregion Additional parameters

        #region Construction

        public BaseSerializable() : base()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so defaults exist before stored values
        /// overwrite them; entries with no matching property are ignored.
        /// </summary>
        protected BaseSerializable(SerializationInfo info, StreamingContext context) : this()
        {
            var enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var item = enumerator.Current;
                var objectProperty = GetType().GetProperty(item.Name);
                if (objectProperty != null &&
                    !DSUtils.HasAttributeDefined(GetType(), objectProperty.Name, typeof(NonSerializedAttribute)) &&
                    !DSUtils.HasAttributeDefined(GetType(), objectProperty.Name, typeof(NonSerializedPropertyAttribute)))
                {
                    objectProperty.SetValue(this, info.GetValue(objectProperty.Name, objectProperty.PropertyType));
                }
            }
        }

        /// <summary>
        /// Only writable, non-indexed properties are written, which matches the constructor's use
        /// of SetValue; read-only properties are neither stored nor restored.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            var bindableProperties = info.ObjectType.GetProperties();
            foreach (var property in bindableProperties)
            {
                if (!DSUtils.HasAttributeDefined(GetType(), property.Name, typeof(NonSerializedAttribute)) &&
                    !DSUtils.HasAttributeDefined(GetType(), property.Name, typeof(NonSerializedPropertyAttribute))
                    && property.CanWrite && property.GetIndexParameters().Length == 0)
                {
                    info.AddValue(property.Name, property.GetValue(this));
                }
            }
        }

        #endregion Construction
    }
}
