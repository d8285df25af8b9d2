/*
 * Builds the arrays the service structs and their wrappers hold. Every element is made ready to
 * use: a type with a public static parameterless CreateBlankInstance (the structs with array
 * fields) gets the result of that method, so its arrays are allocated; any other class gets a new
 * instance from its parameterless constructor; other value types stay at their default.
 */
using System;
using System.Reflection;

namespace BelsaZo
{
    public static class GeneratorUtils
    {
        public static T[] CreateInitializedArray<T>(int count)
        {
            var result = new T[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = CreateElement<T>();
            }

            return result;
        }

        public static T[,] CreateInitialized2DimensionalArray<T>(int count1, int count2)
        {
            var result = new T[count1, count2];
            for (int i = 0; i < count1; i++)
            {
                for (int j = 0; j < count2; j++)
                {
                    result[i, j] = CreateElement<T>();
                }
            }

            return result;
        }

        private static T CreateElement<T>()
        {
            MethodInfo blank = typeof(T).GetMethod("CreateBlankInstance", BindingFlags.Public | BindingFlags.Static, Type.EmptyTypes);
            if (blank != null && blank.ReturnType == typeof(T))
            {
                return (T)blank.Invoke(null, null);
            }

            if (!typeof(T).IsValueType && typeof(T).GetConstructor(Type.EmptyTypes) != null)
            {
                return Activator.CreateInstance<T>();
            }

            return default(T);
        }
    }
}
