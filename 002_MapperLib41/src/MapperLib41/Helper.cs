/*
 * Provides the reflection helpers shared by the object and DataTable mappers. They list the
 * writable properties of a destination type, test exclusions with optional * wildcards, choose the
 * source property for a target through aliases, and read a property name from a lambda.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Linq;
using System.Text.RegularExpressions;

namespace Normeren.Extensions.Mapping {
    public class Helper {

        internal static IEnumerable<PropertyInfo> GetProperties<T>() {
            // Read-only properties are dropped because every mapper writes through SetValue.
            return typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite);
        }

        internal static bool ContainsExclusion(string propertyName, Exclusions exclusions) {
            // If any exclusion contains *, every exclusion becomes an anchored regex; otherwise an
            // exact, case-sensitive list lookup is used. Example: "Temp*" becomes ^Temp.*$ and
            // matches TempFile but not MyTemp.
            if (exclusions.Any(s => s.Contains("*"))) {
                foreach (var exclusion in exclusions) {
                    var wildcardRegex = "^" + exclusion.Replace("*", ".*") + "$";
                    var rgx = new Regex(wildcardRegex);
                    if (rgx.IsMatch(propertyName)) return true;
                }
            }
            else {
                return exclusions.Contains(propertyName);
            }
            return false;
        }


        /// <summary>
        /// sourceProperty is returned unchanged when the target is excluded or is itself an alias
        /// value; callers pass null, so null means "do not map". Type.GetProperty also returns null
        /// when no such property exists.
        /// </summary>
        internal static PropertyInfo GetSourceProperty(Aliases aliases, PropertyInfo targetProperty, Exclusions exclusions, Type sourceType, PropertyInfo sourceProperty) {
            if (aliases != null && aliases.Keys.Contains(targetProperty.Name)) {
                if (exclusions == null || !ContainsExclusion(aliases[targetProperty.Name], exclusions)) {
                    sourceProperty = sourceType.GetProperty(aliases[targetProperty.Name]);
                }
            }
            else if (aliases == null || !aliases.Values.Contains(targetProperty.Name)) {
                if (exclusions == null || !ContainsExclusion(targetProperty.Name, exclusions)) {
                    sourceProperty = sourceType.GetProperty(targetProperty.Name);
                }
            }

            return sourceProperty;
        }

        internal static string GetPropertyNameFromExpression<T>(Expression<Func<T, object>> exp) {
            string propertyName = "";

            MemberExpression memberExpression = exp.Body as MemberExpression;
            if (memberExpression == null) {
                // A lambda returning a value-type property as object wraps the member access in a
                // Convert node, so the member is taken from its operand; any other body throws
                // here, and callers turn that into ArgumentException.
                UnaryExpression ue = (UnaryExpression)exp.Body;
                memberExpression = ue.Operand as MemberExpression;
                propertyName = memberExpression.Member.Name;
            }
            else {
                propertyName = memberExpression.Member.Name;
            }

            return propertyName;
        }

    }
}
