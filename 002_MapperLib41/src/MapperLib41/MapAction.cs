/*
 * Holds one mapping configuration and copies values from Source onto a destination by reflection.
 * Map<T> first applies the optional FlatteningFunc, then walks every writable property of T.
 * Properties matching a flatten prefix are read from a nested object of Source. All others are
 * resolved through Helper.GetSourceProperty, passed through a name or type trigger, and set. The
 * configuration members stay null until a fluent call creates them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Normeren.Extensions.Mapping {
    public class MapAction {

        internal Aliases Aliases { get; set; }
        internal DataTypeTriggers DataTypeTriggers { get; set; }
        internal PropertyNameTriggers PropertyNameTriggers { get; set; }
        internal Exclusions Exclusions { get; set; }
        internal Type SourceType { get; set; }
        /// <summary>
        /// SourceType is kept separately so an EnumerationMapAction can carry the element type
        /// while Source holds the whole sequence.
        /// </summary>
        internal object Source { get; set; }
        internal Dictionary<string, string> FlattenPrefixes { get; set; }
        internal Dictionary<string, List<string>> FlattenExclusions { get; set; }
        internal Func<object, object> FlatteningFunc { get; set; }

        public T Map<T>() where T : new() {
            T t = new T();
            return this.Map<T>(t);
        }

        public T Map<T>(T destination) {

            if (FlatteningFunc != null) {
                var flattened = FlatteningFunc(Source);
                // The function's result is mapped into the destination first, so properties copied
                // afterwards from Source overwrite those it filled.
                destination = Mapper.Map<T>(flattened, destination);
            }

            IEnumerable<PropertyInfo> properties = Helper.GetProperties<T>();
            foreach (var targetProperty in properties) {
                string sourceFlatteningProperty;
                if (IsFlattenedProperty(targetProperty, out sourceFlatteningProperty)) {
                    // Exclusions are compared exactly here, without the wildcard handling used for
                    // ordinary properties.
                    if (Exclusions == null || !Exclusions.Contains(sourceFlatteningProperty)) {
                        if (FlattenExclusions == null || !FlattenExclusions.ContainsKey(sourceFlatteningProperty) || !FlattenExclusions[sourceFlatteningProperty].Contains(targetProperty.Name)) {
                            PropertyInfo sourceCollectionProperty = SourceType.GetProperty(sourceFlatteningProperty);
                            var flattenedSource = sourceCollectionProperty.GetValue(Source, null);
                            if (flattenedSource != null) {
                                // The prefix is cut off to get the nested property name: with
                                // prefix "Address", target AddressStreet reads Street from
                                // Source.Address.
                                var targetPropertyName = targetProperty.Name.Substring(FlattenPrefixes[sourceFlatteningProperty].Length);

                                var flattenedProperty = flattenedSource.GetType().GetProperty(targetPropertyName);
                                if (flattenedProperty != null) {
                                    var flattenedPropertyValue = flattenedProperty.GetValue(flattenedSource, null);
                                    if (flattenedPropertyValue != null) targetProperty.SetValue(destination, flattenedPropertyValue, null);
                                }
                            }
                        }
                    }
                    // A flattened target never falls back to ordinary mapping, even when it was
                    // excluded or the nested value was null.
                    continue;
                }

                PropertyInfo sourceProperty = null;

                sourceProperty = Helper.GetSourceProperty(Aliases, targetProperty, Exclusions, SourceType, sourceProperty);

                // Indexed properties are skipped because they cannot be read without index
                // arguments.
                if (sourceProperty != null && sourceProperty.GetIndexParameters().Length <= 0) {
                    var sourceValue = sourceProperty.GetValue(Source, null);

                    var targetValue = sourceValue;



                    // A name trigger, keyed by source property name, wins over a type trigger for
                    // the same property; type triggers match the declared property type, not the
                    // runtime value.
                    if (PropertyNameTriggers != null && PropertyNameTriggers.Keys.Contains(sourceProperty.Name)) {
                        targetValue = PropertyNameTriggers[sourceProperty.Name](sourceValue);
                    }
                    else if (DataTypeTriggers != null && DataTypeTriggers.Keys.Contains(sourceProperty.PropertyType)) {
                        targetValue = DataTypeTriggers[sourceProperty.PropertyType](sourceValue);
                    }

                    targetProperty.SetValue(destination, targetValue, null);
                }
            }

            return destination;
        }

        private bool IsFlattenedProperty(PropertyInfo targetProperty, out string sourceProperty) {
            sourceProperty = null;
            if (FlattenPrefixes == null) return false;

            // The first prefix that starts the target name wins, and the source property is then
            // found by a reverse lookup of that prefix, taking the first key if several share it.
            var prefix = FlattenPrefixes.Values.FirstOrDefault(fp => targetProperty.Name.StartsWith(fp));

            sourceProperty = FlattenPrefixes.Keys.FirstOrDefault(k => FlattenPrefixes[k] == prefix);

            return (sourceProperty != null);

        }
    }
}
