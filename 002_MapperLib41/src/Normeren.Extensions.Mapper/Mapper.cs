/*
 * Copies values from an object's public properties onto a destination of type T by reflection.
 * Each writable destination property is matched to a source property with the same name, or to a
 * source name given in an aliases map. Two core loops do the work: one runs a conversion chosen by
 * the source property's declared type, the other a conversion chosen by the source property's
 * name. Every other overload supplies a new T() or null arguments and forwards to one of these
 * two, so a change to the matching rules belongs in both loops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Normeren.Extensions
{
    public static class Mapper
    {
        /// <summary>
        /// Uses typeof(T), not the destination's runtime type, so properties declared only on a
        /// derived class are never written. Read-only properties are dropped here because SetValue
        /// would fail on them.
        /// </summary>
        private static IEnumerable<PropertyInfo> GetProperties<T>()
        {
            return typeof(T)
                .GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => p.CanWrite);
        }

        /// <summary>
        /// Aliases map destination name to source name: {"FullName": "Name"} fills FullName from
        /// source.Name. A null source throws at GetType.
        /// </summary>
        public static T MapProperties<T>(this object source, T destination, Dictionary<Type, Func<object, object>> genericDataTriggers, Dictionary<string, string>aliases)
        {
            var srcType = source.GetType();
            var destinationProperties = GetProperties<T>();

            foreach (var destinationProperty in destinationProperties)
            {
                PropertyInfo sourceProperty;
                if (aliases != null && aliases.Keys.Contains(destinationProperty.Name))
                    sourceProperty = srcType.GetProperty(aliases[destinationProperty.Name]);
                else
                    sourceProperty = srcType.GetProperty(destinationProperty.Name);


                // Destination properties with no matching source property keep whatever value they
                // already had.
                if (sourceProperty != null)
                {
                    // Indexed properties cannot be read with a null index list, so they are
                    // skipped.
                    if (sourceProperty.GetIndexParameters().Length > 0)
                        continue;


                    var value = sourceProperty.GetValue(source, null);
                    var destinationValue = value;

                    // Matches the declared type exactly, so a trigger registered for object never
                    // fires on a string property. Without a trigger, the raw value must already
                    // fit the destination type.
                    if (genericDataTriggers != null && genericDataTriggers.Keys.Contains(sourceProperty.PropertyType))
                    {
                        destinationValue = genericDataTriggers[sourceProperty.PropertyType].Invoke(value);
                    }
                    destinationProperty.SetValue(destination, destinationValue, null);
                }
            }

            return destination;
        }
        public static T MapProperties<T>(this object source, Dictionary<Type, Func<object, object>> genericDataTriggers, Dictionary<string,string> aliases) where T : new()
        {
            return MapProperties<T>(source, new T(), genericDataTriggers, aliases);            
        }

        /// <summary>
        /// A null trigger leaves the dictionary null, so values are copied unchanged and the type
        /// argument is ignored.
        /// </summary>
        public static T MapProperties<T>(this object source, T destination, Type genericDataTriggerType, Func<object, object> genericDataTrigger, Dictionary<string, string> aliases)
        {
            Dictionary<Type, Func<object, object>> genericDataTriggers = null;
            if (genericDataTrigger != null)
            {
                genericDataTriggers = new Dictionary<Type, Func<object, object>>();
                genericDataTriggers.Add(genericDataTriggerType, genericDataTrigger);
            }
            return MapProperties<T>(source, destination, genericDataTriggers, aliases);
        }
        public static T MapProperties<T>(this object source, Type genericDataTriggerType, Func<object, object> genericDataTrigger, Dictionary<string, string> aliases) where T : new()
        {
            return MapProperties<T>(source, new T(), genericDataTriggerType, genericDataTrigger, aliases);
        }

        public static T MapProperties<T>(this object source, T destination, Dictionary<string,string> aliases)
        {
            // The two nulls select the five-argument overload above, meaning no trigger.
            return MapProperties<T>(source, destination, null, null, aliases);
        }
        public static T MapProperties<T>(this object source, Dictionary<string, string> aliases) where T : new()
        {
            return MapProperties<T>(source, new T(), aliases);
        }

        public static T MapProperties<T>(this object source, T destination)
        {
            return MapProperties<T>(source, destination, null, null, null);
        }

        public static T MapProperties<T>(this object source) where T : new()
        {
            return MapProperties<T>(source, new T());
        }

        public static T MapProperties<T>(this object source, T destination, Dictionary<string, Func<object, object>> propertyTriggers, Dictionary<string, string> aliases)
        {
            var srcType = source.GetType();
            var destinationProperties = GetProperties<T>();

            foreach (var destinationProperty in destinationProperties)
            {
                PropertyInfo sourceProperty;
                if (aliases != null && aliases.Keys.Contains(destinationProperty.Name))
                    sourceProperty = srcType.GetProperty(aliases[destinationProperty.Name]);
                else
                    sourceProperty = srcType.GetProperty(destinationProperty.Name);


                if (sourceProperty != null)
                {
                    if (sourceProperty.GetIndexParameters().Length > 0)
                        continue;


                    var value = sourceProperty.GetValue(source, null);
                    var destinationValue = value;

                    // The key is the source name after aliasing. With alias {"FullName": "Name"},
                    // the trigger must be registered under "Name", not "FullName".
                    if (propertyTriggers != null && propertyTriggers.Keys.Contains(sourceProperty.Name))
                    {
                        destinationValue = propertyTriggers[sourceProperty.Name].Invoke(value);
                    }
                    destinationProperty.SetValue(destination, destinationValue, null);
                }
            }

            return destination;
        }
        public static T MapProperties<T>(this object source, Dictionary<string, Func<object, object>> propertyTriggers, Dictionary<string, string> aliases) where T : new()
        {
            return MapProperties<T>(source, new T(), propertyTriggers, aliases);
        }
    }
}
