using System;
using System.Reflection;

namespace LANNELIO;

public class Cloner
{
    /// <summary>
    /// Copies the public properties of an instance to another one. The destination instance mustn't be null, but its properties are overwritten.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="source">Source instance</param>
    /// <param name="destination">Destination instance</param>
    public static void CopyProperties<T>(T source, T destination)
    {
        if (source == null)
        {
            throw new ArgumentNullException(nameof(source));
        }

        if (destination == null)
        {
            throw new ArgumentNullException(nameof(destination));
        }

        // Iterate the Properties of the source instance and  
        // populate them from their source counterparts  
        PropertyInfo[] properties = source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
        foreach (PropertyInfo prop in properties)
        {
            // If the reflected property has a setter, populate it
            if (prop.CanWrite)
            {
                prop.SetValue(destination, prop.GetValue(source, null), null);
            }
        }
    }
}
