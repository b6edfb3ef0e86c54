/*
 * Builds one mapping configuration for a whole sequence through chained With... and Flatten calls,
 * then maps every element to a new T. The fluent methods only fill the dictionaries and lists
 * inherited from MapAction and return this, so they can be chained in any order before Map<T>().
 * Map then creates a fresh MapAction per element that refers to the same configuration objects and
 * lets it do the property copying. The single-destination Map inherited from MapAction is hidden
 * and blocked at compile time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Normeren.Extensions.Mapping {
    public class EnumerationMapAction : MapAction {

        /// <summary>
        /// Holds the sequence itself; Mapper.ForGroup sets it together with Source.
        /// </summary>
        internal IEnumerable<object> SourceEnumeration { get; set; }

        public IEnumerable<T> Map<T>() where T : new() {

            // Source is tested rather than SourceEnumeration; ForGroup sets both to the same
            // sequence, so a null sequence yields null instead of a list.
            if (Source == null) return null;

            // Each element uses its runtime type as SourceType, so elements of derived types
            // expose their own extra properties. The configuration collections are shared by
            // reference, and ToList runs the mapping immediately rather than lazily.
            return SourceEnumeration.Select(o => {
                var m = new MapAction { Source = o, SourceType = o.GetType(), Aliases = Aliases, DataTypeTriggers = DataTypeTriggers, Exclusions = Exclusions, PropertyNameTriggers = PropertyNameTriggers, FlattenExclusions = FlattenExclusions, FlattenPrefixes = FlattenPrefixes, FlatteningFunc = FlatteningFunc };
                return m.Map<T>();
            }).ToList();
        }

        /// <summary>
        /// Marked obsolete with error set to true, so any direct call fails to compile; the throw
        /// covers calls that bypass the compiler, such as reflection.
        /// </summary>
        [Obsolete("Cannot be used for enumeration", true)]
        public new T Map<T>(T destination) {
            throw new InvalidOperationException("Cannot be used for enumeration");
        }

        public EnumerationMapAction WithAlias(string destinationName, string sourceName) {

            if (Aliases == null) Aliases = new Aliases();
            // Aliases is a Dictionary, so aliasing the same destination twice throws from Add.
            Aliases.Add(destinationName, sourceName);
            return this;
        }

        public EnumerationMapAction WithAliasTrigger(string destinationName, string sourceName, Func<object, object> triggerAction) {
            // The trigger is registered under the source name because MapAction looks triggers up
            // by the source property's name.
            return this.WithAlias(destinationName, sourceName).WithPropertyNameTrigger(sourceName, triggerAction);
        }

        public EnumerationMapAction WithAliasTrigger<D, S>(Expression<Func<D, object>> destinationExpression, Expression<Func<S, object>> sourceExpression, Func<object, object> triggerAction) {
            return WithAlias<D, S>(destinationExpression, sourceExpression).WithPropertyNameTrigger<S>(sourceExpression, triggerAction);

        }

        public EnumerationMapAction WithAlias<D, S>(Expression<Func<D, object>> destinationExpression, Expression<Func<S, object>> sourceExpression) {
            // Any failure reading a property name from either expression, such as a method call
            // instead of a property, is rethrown as ArgumentException with the original as inner
            // exception.
            try {
                var destinationName = Helper.GetPropertyNameFromExpression<D>(destinationExpression);
                var sourceName = Helper.GetPropertyNameFromExpression<S>(sourceExpression);

                if (Aliases == null) Aliases = new Aliases();
                Aliases.Add(destinationName, sourceName);
            }
            catch (Exception ex) {
                throw new ArgumentException("Only properties can be aliased", ex);
            }

            return this;
        }

        public EnumerationMapAction WithTypeTrigger(Type type, Func<object, object> triggerAction) {
            if (DataTypeTriggers == null) DataTypeTriggers = new DataTypeTriggers();
            // One trigger per type; adding the same type again throws from Dictionary.Add.
            DataTypeTriggers.Add(type, triggerAction);
            return this;
        }

        public EnumerationMapAction WithPropertyNameTrigger(string propertyName, Func<object, object> triggerAction) {
            if (PropertyNameTriggers == null) PropertyNameTriggers = new PropertyNameTriggers();
            PropertyNameTriggers.Add(propertyName, triggerAction);
            return this;
        }

        public EnumerationMapAction WithPropertyNameTrigger<S>(Expression<Func<S, object>> sourceExpression, Func<object, object> triggerAction) {
            try {
                var sourceName = Helper.GetPropertyNameFromExpression<S>(sourceExpression);

                if (PropertyNameTriggers == null) PropertyNameTriggers = new PropertyNameTriggers();
                PropertyNameTriggers.Add(sourceName, triggerAction);
            }
            catch (Exception ex) {
                throw new ArgumentException("Cannot determine property from expression", ex);
            }

            return this;
        }

        public EnumerationMapAction WithExclusion(string propertyName) {
            if (Exclusions == null) Exclusions = new Exclusions();
            // Exclusions is a List, so duplicates are kept; names may contain * wildcards, which
            // Helper.ContainsExclusion matches against the source or aliased name.
            Exclusions.Add(propertyName);
            return this;
        }

        public EnumerationMapAction WithExclusion<S>(Expression<Func<S, object>> sourceExpression) {
            try {
                var sourceName = Helper.GetPropertyNameFromExpression<S>(sourceExpression);

                if (Exclusions == null) Exclusions = new Exclusions();
                Exclusions.Add(sourceName);
            }
            catch (Exception ex) {
                throw new ArgumentException("Only properties can be excluded", ex);
            }

            return this;
        }

        public EnumerationMapAction Flatten(string sourceProperty) {
            // With the prefix equal to the property name, Flatten("Address") fills destination
            // AddressStreet from Source.Address.Street.
            return Flatten(sourceProperty, sourceProperty);
        }

        public EnumerationMapAction Flatten<S>(Expression<Func<S, object>> sourceExpression) {
            try {
                var propName = Helper.GetPropertyNameFromExpression<S>(sourceExpression);
                return Flatten(propName);
            }
            catch (Exception ex) {
                throw new ArgumentException("Cannot determine property from expression", ex);
            }
        }

        public EnumerationMapAction Flatten(string sourceProperty, string destinationPropertyPrefix) {
            return Flatten(sourceProperty, destinationPropertyPrefix, null);
        }

        public EnumerationMapAction Flatten<S>(Expression<Func<S, object>> sourceExpression, string destinationPropertyPrefix) {
            try {
                var propName = Helper.GetPropertyNameFromExpression<S>(sourceExpression);
                return Flatten(propName, destinationPropertyPrefix);
            }
            catch (Exception ex) {
                throw new ArgumentException("Cannot determine property from expression", ex);
            }
        }

        public EnumerationMapAction Flatten(string sourceProperty, string destinationPropertyPrefix, List<string> excludedDestinationProperties) {
            if (FlattenPrefixes == null) FlattenPrefixes = new Dictionary<string, string>();

            // Prefixes are keyed by source property, so flattening the same source property twice
            // throws from Dictionary.Add.
            FlattenPrefixes.Add(sourceProperty, destinationPropertyPrefix);

            if (excludedDestinationProperties != null) {
                if (FlattenExclusions == null) FlattenExclusions = new Dictionary<string, List<string>>();

                // Excluded destination names are full names including the prefix, since MapAction
                // compares them with the target property's name.
                FlattenExclusions.Add(sourceProperty, excludedDestinationProperties);
            }

            return this;
        }

        public EnumerationMapAction Flatten<S>(Expression<Func<S, object>> sourceExpression, string destinationPropertyPrefix, List<string> excludedDestinationProperties) {
            try {
                var propName = Helper.GetPropertyNameFromExpression<S>(sourceExpression);
                return Flatten(propName, destinationPropertyPrefix, excludedDestinationProperties);
            }
            catch (Exception ex) {
                throw new ArgumentException("Cannot determine property from expression", ex);
            }
        }

        public EnumerationMapAction Flatten(Func<object, object> flattenFunc) {
            // Only one flattening function can be held; a second call throws rather than replacing
            // the first.
            if (FlatteningFunc != null) throw new InvalidOperationException("FlattenFunc can only be set once");
            FlatteningFunc = flattenFunc;
            return this;
        }
    }
}
