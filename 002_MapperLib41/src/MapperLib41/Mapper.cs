/*
 * Defines the named collection types used as mapping configuration and the extension methods that
 * start or extend a mapping from any object. Every With..., Flatten and Map method goes through
 * GetMapAction, which wraps a plain object in a new MapAction but reuses an existing one. That
 * reuse lets calls chain as source.WithAlias(...).WithExclusion(...).Map<T>(). The configuration
 * calls only record aliases, triggers, exclusions and flatten settings; nothing is copied until
 * Map runs MapAction.Map. ForGroup starts the equivalent chain for a whole sequence.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Normeren.Extensions.Mapping {
    /// <summary>
    /// Holds source property names, optionally with * wildcards.
    /// </summary>
    public class Exclusions : List<string> { }

    /// <summary>
    /// Keys are destination property names; values are source property or column names.
    /// </summary>
    public class Aliases : Dictionary<string, string> { }

    /// <summary>
    /// Keyed by source property or column name; the function receives the raw value and returns the
    /// value to set.
    /// </summary>
    public class PropertyNameTriggers : Dictionary<string, Func<object, object>> { }

    /// <summary>
    /// Keyed by type: the declared source property type for objects, the column DataType for
    /// DataTables.
    /// </summary>
    public class DataTypeTriggers : Dictionary<Type, Func<object, object>> { }

    public static class Mapper {

        public static MapAction WithAlias(this object o, string destinationName, string sourceName) {

            // Because these are extension methods on object, a MapAction returned by an earlier
            // call is itself a valid receiver, and GetMapAction hands it back instead of wrapping
            // it.
            MapAction mapAction = GetMapAction(o);

            if (mapAction.Aliases == null) mapAction.Aliases = new Aliases();
            mapAction.Aliases.Add(destinationName, sourceName);
            return mapAction;
        }

        public static MapAction WithAlias<D, S>(this object o, Expression<Func<D, object>> destinationExpression, Expression<Func<S, object>> sourceExpression) {

            MapAction mapAction = GetMapAction(o);

            try {
                var destinationName = Helper.GetPropertyNameFromExpression<D>(destinationExpression);
                var sourceName = Helper.GetPropertyNameFromExpression<S>(sourceExpression);

                if (mapAction.Aliases == null) mapAction.Aliases = new Aliases();
                mapAction.Aliases.Add(destinationName, sourceName);
            }
            catch (Exception ex) {
                throw new ArgumentException("Only properties can be aliased", ex);
            }

            return mapAction;
        }

        public static MapAction WithAliasTrigger(this object o, string destinationName, string sourceName, Func<object, object> triggerAction) {
            // The trigger is keyed by the source name, since triggers are looked up by source
            // property name during mapping.
            return WithAlias(o, destinationName, sourceName).WithPropertyNameTrigger(sourceName, triggerAction);
        }

        public static MapAction WithAliasTrigger<D, S>(this object o, Expression<Func<D, object>> destinationExpression, Expression<Func<S, object>> sourceExpression, Func<object, object> triggerAction) {
            return WithAlias<D, S>(o, destinationExpression, sourceExpression).WithPropertyNameTrigger<S>(sourceExpression, triggerAction);
        }

        public static MapAction WithTypeTrigger(this object o, Type type, Func<object, object> triggerAction) {

            MapAction mapAction = GetMapAction(o);

            if (mapAction.DataTypeTriggers == null) mapAction.DataTypeTriggers = new DataTypeTriggers();
            mapAction.DataTypeTriggers.Add(type, triggerAction);
            return mapAction;
        }

        public static MapAction WithPropertyNameTrigger(this object o, string propertyName, Func<object, object> triggerAction) {

            MapAction mapAction = GetMapAction(o);

            if (mapAction.PropertyNameTriggers == null) mapAction.PropertyNameTriggers = new PropertyNameTriggers();
            mapAction.PropertyNameTriggers.Add(propertyName, triggerAction);
            return mapAction;
        }

        public static MapAction WithPropertyNameTrigger<S>(this object o, Expression<Func<S, object>> sourceExpression, Func<object, object> triggerAction) {

            MapAction mapAction = GetMapAction(o);

            try {
                var sourceName = Helper.GetPropertyNameFromExpression<S>(sourceExpression);

                if (mapAction.PropertyNameTriggers == null) mapAction.PropertyNameTriggers = new PropertyNameTriggers();
                mapAction.PropertyNameTriggers.Add(sourceName, triggerAction);
            }
            catch (Exception ex) {
                throw new ArgumentException("Cannot determine property from expression", ex);
            }

            return mapAction;
        }

        public static MapAction WithExclusion(this object o, string propertyName) {

            MapAction mapAction = GetMapAction(o);

            if (mapAction.Exclusions == null) mapAction.Exclusions = new Exclusions();
            mapAction.Exclusions.Add(propertyName);
            return mapAction;
        }

        public static MapAction WithExclusion<S>(this object o, Expression<Func<S, object>> sourceExpression) {

            MapAction mapAction = GetMapAction(o);
            try {
                var sourceName = Helper.GetPropertyNameFromExpression<S>(sourceExpression);

                if (mapAction.Exclusions == null) mapAction.Exclusions = new Exclusions();
                mapAction.Exclusions.Add(sourceName);
            }
            catch (Exception ex) {
                throw new ArgumentException("Only properties can be excluded", ex);
            }

            return mapAction;
        }

        /// <summary>
        /// On an expression whose static type is MapAction, the instance Map&lt;T&gt;() is chosen
        /// over this extension, because instance methods take precedence; both paths end in
        /// MapAction.Map(destination).
        /// </summary>
        public static T Map<T>(this object source) where T : new() {
            T t = new T();
            return source.Map<T>(t);
        }

        public static T Map<T>(this object source, T destination) {
            // For a plain object this maps by matching property names only; for a MapAction it
            // uses the recorded configuration.
            MapAction mapAction = GetMapAction(source);
            return mapAction.Map<T>(destination);
        }

        public static T MapProperties<T>(object source) where T : new() {
            return source.Map<T>();
        }

        public static T MapProperties<T>(object source, PropertyNameTriggers propertyNameTriggers, Aliases aliases, Exclusions exclusions) where T : new() {
            // Builds the configuration directly instead of through fluent calls; null collections
            // simply mean no aliases, triggers or exclusions.
            return new MapAction { Source = source, SourceType = source.GetType(), PropertyNameTriggers = propertyNameTriggers, Aliases = aliases, Exclusions = exclusions }.Map<T>();
        }

        public static T MapProperties<T>(object source, DataTypeTriggers dataTypeTriggers, Aliases aliases, Exclusions exclusions) where T : new() {
            return new MapAction { Source = source, SourceType = source.GetType(), DataTypeTriggers = dataTypeTriggers, Aliases = aliases, Exclusions = exclusions }.Map<T>();
        }

        public static EnumerationMapAction ForGroup<T>(this IEnumerable<T> sourceEnumeration) where T : class, new() {
            // Source is set to the sequence as well, so EnumerationMapAction.Map can test it for
            // null; SourceType is only the declared element type, since each element is mapped
            // with its runtime type.
            EnumerationMapAction mapAction = new EnumerationMapAction() { Source = sourceEnumeration, SourceType = typeof(T), SourceEnumeration = sourceEnumeration };
            return mapAction;
        }

        private static MapAction GetMapAction(object o) {
            MapAction mapAction;

            // Reusing the instance keeps all earlier configuration; a new wrapper starts with
            // every collection null.
            if (o is MapAction) {
                mapAction = (MapAction)o;
            }
            else {
                // A null source fails here at o.GetType().
                mapAction = new MapAction() { SourceType = o.GetType(), Source = o };
            }
            return mapAction;
        }

        public static MapAction Flatten(this object source, string sourceProperty) {
            // Without a prefix, the source property name itself becomes the prefix, so
            // Flatten("Owner") maps OwnerName from Source.Owner.Name.
            return Flatten(source, sourceProperty, sourceProperty);
        }

        public static MapAction Flatten<S>(this object source, Expression<Func<S, object>> sourceExpression) {
            try {
                var propName = Helper.GetPropertyNameFromExpression<S>(sourceExpression);
                return Flatten(source, propName);
            }
            catch (Exception ex) {
                throw new ArgumentException("Cannot determine property from expression", ex);
            }
        }

        public static MapAction Flatten(this object source, string sourceProperty, string destinationPropertyPrefix) {
            return Flatten(source, sourceProperty, destinationPropertyPrefix, null);
        }

        public static MapAction Flatten<S>(this object source, Expression<Func<S, object>> sourceExpression, string destinationPropertyPrefix) {
            try {
                var propName = Helper.GetPropertyNameFromExpression<S>(sourceExpression);
                return Flatten(source, propName, destinationPropertyPrefix);
            }
            catch (Exception ex) {
                throw new ArgumentException("Cannot determine property from expression", ex);
            }
        }

        public static MapAction Flatten(this object source, string sourceProperty, string destinationPropertyPrefix, List<string> excludedDestinationProperties) {
            MapAction mapAction = GetMapAction(source);

            if (mapAction.FlattenPrefixes == null) mapAction.FlattenPrefixes = new Dictionary<string, string>();

            if (excludedDestinationProperties != null) {
                if (mapAction.FlattenExclusions == null) mapAction.FlattenExclusions = new Dictionary<string, List<string>>();
                // Exclusions are registered before the prefix, so for a source property already
                // flattened with exclusions, this Add throws first and the prefixes stay
                // unchanged.
                mapAction.FlattenExclusions.Add(sourceProperty, excludedDestinationProperties);
            }

            mapAction.FlattenPrefixes.Add(sourceProperty, destinationPropertyPrefix);

            return mapAction;
        }

        public static MapAction Flatten<S>(this object source, Expression<Func<S, object>> sourceExpression, string destinationPropertyPrefix, List<string> excludedDestinationProperties) {
            try {
                var propName = Helper.GetPropertyNameFromExpression<S>(sourceExpression);
                return Flatten(source, propName, destinationPropertyPrefix, excludedDestinationProperties);
            }
            catch (Exception ex) {
                throw new ArgumentException("Cannot determine property from expression", ex);
            }
        }

        public static MapAction Flatten(this object source, Func<object, object> flattenFunc) {
            MapAction mapAction = GetMapAction(source);

            // Only one flattening function per MapAction; a second call throws rather than
            // replacing it.
            if (mapAction.FlatteningFunc != null) throw new InvalidOperationException("FlattenFunc can only be set once");
            mapAction.FlatteningFunc = flattenFunc;
            return mapAction;
        }
    }
}
