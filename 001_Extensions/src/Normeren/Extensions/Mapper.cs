using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;

namespace Normeren.Extensions
{
    public static class Mapper
    {

        private static IEnumerable<PropertyInfo> GetProperties<T>()
        {
            // Only public, writable instance properties of the static type T are targets, so
            // properties declared only on a subclass of T are never set.
            return typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanWrite);
        }

        /// <summary>
        /// Maps properties from the source object to the destination object if the properties exist with the destintation object.
        /// Can only map properties that have a getter and a setter.
        /// DESTINATION PROPERTIES MUST EXIST TO BE MAPPED.  THIS DOES NOT DYNAMICALLY CREATE NEW PROPERTIES.
        /// </summary>
        /// <typeparam name="T">Destination object type.</typeparam>
        /// <param name="source">Object to map properties from.</param>
        /// <param name="destination">Object to map properties to.</param>
        /// <param name="genericDataTriggers">Dictionary of data types that to intercept and pass through a delegate.</param>
        /// <returns>The destination object with the mapped properties.</returns>
        public static T MapProperties<T>(this object source, T destination, Dictionary<Type, Func<object, object>> genericDataTriggers)
        {
            Type type = source.GetType();
            foreach (PropertyInfo p in GetProperties<T>())
            {
                // Matches by exact, case-sensitive name on the runtime type of source; GetProperty
                // throws AmbiguousMatchException if that type has more than one public property
                // with that name.
                PropertyInfo pInfo = type.GetProperty(p.Name);
                if (pInfo != null)
                {
                    // Indexers are skipped because GetValue with no index arguments would throw
                    // for them.
                    if (pInfo.GetIndexParameters().Length > 0) continue;
                    object value = pInfo.GetValue(source, null);                                        
                    object newValue = value;
                    // Triggers match only the exact declared type of the source property, not base
                    // types or interfaces, and may receive null.
                    if (genericDataTriggers != null && genericDataTriggers.Keys.Contains(pInfo.PropertyType))
                    {
                        newValue = genericDataTriggers[pInfo.PropertyType](value);
                    }
                    // The value is assigned without conversion, so it must already fit the
                    // destination property type; for example, an int into a long property makes
                    // SetValue throw.
                    p.SetValue(destination, newValue, null);
                }
            }            
            return destination;
        }

        /// <summary>
        /// Maps properties from the source object to the destination object if the properties exist with the destintation object.
        /// Can only map properties that have a getter and a setter.
        /// DESTINATION PROPERTIES MUST EXIST TO BE MAPPED.  THIS DOES NOT DYNAMICALLY CREATE NEW PROPERTIES.
        /// </summary>
        /// <typeparam name="T">Destination object type.</typeparam>
        /// <param name="source">Object to map properties from.</param>
        /// <param name="genericDataTriggers">Dictionary of data types that to intercept and pass through a delegate.</param>
        /// <returns>The destination object with the mapped properties.</returns>
        public static T MapProperties<T>(this object source, Dictionary<Type, Func<object, object>> genericDataTriggers) where T : new()
        {
            T destination = new T();
            return MapProperties<T>(source, destination, genericDataTriggers);
        }

        public static T MapProperties<T>(this object source, T destination, Type genericDataTriggerType, Func<object, object> genericDataTrigger)
        {
            Dictionary<Type, Func<object, object>> genericDataTriggers = null;
            // With no trigger, the trigger type is ignored; a null type with a non-null trigger
            // makes Add throw.
            if (genericDataTrigger != null)
            {
                genericDataTriggers = new Dictionary<Type, Func<object, object>>();
                genericDataTriggers.Add(genericDataTriggerType, genericDataTrigger);
            }
            return MapProperties<T>(source, destination, genericDataTriggers);
        }

        public static T MapProperties<T>(this object source, Type genericDataTriggerType, Func<object, object> genericDataTrigger) where T : new()
        {
            T destination = new T();
            return MapProperties<T>(source, destination, genericDataTriggerType, genericDataTrigger);
        }

        public static T MapProperties<T>(this object source, T destination)
        {
            // Both nulls resolve to the four-argument overload. A bare null as the third argument
            // of the three-argument form is ambiguous between the two dictionary overloads, so
            // callers must cast it.
            return MapProperties<T>(source, destination, null, null);
        }

        public static T MapProperties<T>(this object source) where T : new()
        {
            T destination = new T();
            return MapProperties<T>(source, destination);
        }

        public static T MapProperties<T>(this object source, T destination, Dictionary<string, Func<object,object>> propertyTriggers)
        {
            Type type = source.GetType();
            foreach (PropertyInfo p in GetProperties<T>())
            {
                PropertyInfo pInfo = type.GetProperty(p.Name);
                if (pInfo != null)
                {
                    if (pInfo.GetIndexParameters().Length > 0) continue;
                    object value = pInfo.GetValue(source, null);                    
                    object newValue = value;
                    // Triggers are keyed by property name, not type, so the same delegate can
                    // target one property regardless of its type.
                    if(propertyTriggers != null && propertyTriggers.Keys.Contains(pInfo.Name))
                    {
                        newValue = propertyTriggers[pInfo.Name](value);
                    }
                    p.SetValue(destination, newValue, null);
                }
            }
            return destination;
        }

        public static T MapProperties<T>(this object source, Dictionary<string, Func<object, object>> propertyTriggers) where T: new()
        {
            T destination = new T();
            return MapProperties<T>(source, destination, propertyTriggers);
        }

    }
}
