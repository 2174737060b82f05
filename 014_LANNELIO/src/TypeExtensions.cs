/*
 * Returns a type's default value: a zeroed boxed instance for value types, else null.
 */
using System;

namespace LANNELIO
{
    public static class TypeExtensions
    {
        public static object GetDefault(this Type type)
        {
            if (type != null && type.IsValueType)
                return Activator.CreateInstance(type);
            return null;
        }
    }
}
