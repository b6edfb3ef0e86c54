/*
 * Maps each row of a DataTable onto a new instance of T, one object per row, by filling T's public
 * writable properties from columns. GetColumnValue picks the column for a property, either through
 * an alias or by matching name, and honours exclusions. When nothing applies it returns a private
 * NoValue marker, so the property is left untouched. The public overloads then optionally run a
 * trigger on the value, and SetValue writes it unless it is DBNull. Two overloads differ only in
 * whether triggers are keyed by column data type or by column name, and the third passes an empty
 * name-trigger set.
 */
using System;
using System.Reflection;
using System.Linq;
using System.Collections.Generic;
using System.Data;

namespace Normeren.Extensions.Mapping {
    public static class DataTableExtensions {
        /// <summary>
        /// DBNull cells are skipped, so the property keeps whatever new T() gave it, such as null
        /// or 0.
        /// </summary>
        private static void SetValue<T>(PropertyInfo targetProperty, object targetValue, T destination) {
            if (targetValue != DBNull.Value) {
                targetProperty.SetValue(destination, targetValue, null);
            }
        }

        /// <summary>
        /// Aliases map a destination property name to a source column name; a property with no
        /// alias is looked up under its own name.
        /// </summary>
        private static string GetColumnName(string targetPropertyName, Aliases aliases) {
            var retVal = targetPropertyName;
            if (aliases != null && aliases.Keys.Any(k => k == targetPropertyName)) {
                retVal = aliases[targetPropertyName];
            }
            return retVal;
        }

        private static object GetColumnValue(Aliases aliases, PropertyInfo targetProperty, Exclusions exclusions, DataRow sourceRow) {
            // NoValue, rather than null, marks "nothing to map", because null and DBNull can both
            // be genuine cell values.
            object columnValue = new NoValue();
            if (aliases != null && aliases.Keys.Contains(targetProperty.Name)) {
                if (exclusions == null || !Helper.ContainsExclusion(aliases[targetProperty.Name], exclusions)) {
                    columnValue = sourceRow[aliases[targetProperty.Name]];
                }
            }
            else if (aliases == null || !aliases.Values.Contains(targetProperty.Name)) {
                if (exclusions == null || !Helper.ContainsExclusion(targetProperty.Name, exclusions)) {
                    // Unaliased properties without a matching column are ignored instead of
                    // failing the row.
                    if (sourceRow.Table.Columns.Contains(targetProperty.Name)) {
                        columnValue = sourceRow[targetProperty.Name];
                    }
                }
            }
            return columnValue;
        }

        public static IEnumerable<T> MapToObjectList<T>(this DataTable source, DataTypeTriggers dataTypeTriggers, Aliases aliases, Exclusions exclusions = null) where T : new() {
            var retVal = new List<T>();
            var props = Helper.GetProperties<T>();
            foreach (DataRow row in source.Rows) {
                var dest = new T();
                foreach (var prop in props) {

                    object columnValue = GetColumnValue(aliases, prop, exclusions, row);

                    if (!(columnValue is NoValue)) {
                        // The trigger is keyed by the column's DataType, e.g. typeof(decimal), so
                        // it applies to every column of that type.
                        var columnType = source.Columns[GetColumnName(prop.Name, aliases)].DataType;

                        if (dataTypeTriggers != null && dataTypeTriggers.Keys.Contains(columnType) && columnValue != DBNull.Value) {
                            columnValue = dataTypeTriggers[columnType](columnValue);
                        }
                        SetValue<T>(prop, columnValue, dest);
                    }
                }
                retVal.Add(dest);
            }
            return retVal;
        }


        public static IEnumerable<T> MapToObjectList<T>(this DataTable source, PropertyNameTriggers propertyNameTriggers, Aliases aliases, Exclusions exclusions = null) where T : new() {
            var retVal = new List<T>();
            var props = Helper.GetProperties<T>();
            foreach (DataRow row in source.Rows) {
                var dest = new T();
                foreach (var prop in props) {

                    object columnValue = GetColumnValue(aliases, prop, exclusions, row);

                    if (!(columnValue is NoValue)) {
                        var columnName = GetColumnName(prop.Name, aliases);

                        // Triggers here are keyed by column name, which for an aliased property is
                        // the alias value, not the property name.
                        if (propertyNameTriggers != null && propertyNameTriggers.Keys.Contains(columnName) && columnValue != DBNull.Value) {
                            columnValue = propertyNameTriggers[columnName](columnValue);
                        }
                        SetValue<T>(prop, columnValue, dest);
                    }
                }
                retVal.Add(dest);
            }
            return retVal;
        }


        public static IEnumerable<T> MapToObjectList<T>(this DataTable source, Aliases aliases, Exclusions exclusions = null) where T : new() {
            // An empty trigger dictionary never matches, so values are copied as they are.
            return source.MapToObjectList<T>(new PropertyNameTriggers(), aliases, exclusions);
        }

        private class NoValue {}

    }
}
