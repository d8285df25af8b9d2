/*
 * Stores and reads typed values in the string dictionary AdditionalParameters, converting with
 * ToString on write and with the type's TypeConverter on read.
 */
using System.ComponentModel;

namespace reWASDCommon.ViewModel.Base
{
    public static class BaseSerializableExitensions
    {
        /// <summary>
        /// A missing key, or a value the converter cannot handle, yields default(T); other
        /// conversion errors are not caught. For example, setting "Speed" to 5 stores "5", and
        /// reading it as int gives 5.
        /// </summary>
        public static T GetAdditionalParametersMember<T>(this BaseSerializable zis, string propertyName)
        {
            if (!zis.AdditionalParameters.ContainsKey(propertyName))
                return default(T);

            try
            {
                var converter = TypeDescriptor.GetConverter(typeof(T));
                if (converter != null)
                    return (T)converter.ConvertFromString(zis.AdditionalParameters[propertyName]);
                return default(T);
            }
            catch (NotSupportedException)
            {
                return default(T);
            }
        }

        /// <summary>
        /// An existing key is overwritten, and a null reference value throws at ToString.
        /// </summary>
        public static void SetAdditionalParametersMember<T>(this BaseSerializable zis, string propertyName, T value)
        {
            zis.AdditionalParameters[propertyName] = value.ToString();
        }

    }
}
