/*
 * Maps each object in a sequence to a new T through Mapper.MapProperties, optionally forwarding
 * triggers, aliases and exclusions, and returns an eagerly built list.
 */
using System.Collections.Generic;
using System.Linq;
using Normeren.Extensions.Mapping;
using System;


namespace Normeren.Extensions.Mapping
{
	public static class GroupMapper
	{
		/// <summary>
		/// ToList runs every mapping at once, so the result does not track later changes to source;
		/// a null source yields null, not an empty list.
		/// </summary>
		public static IEnumerable<T> MapGroup<T>(this IEnumerable<Object> source)
			where T: class, new()
		{
			if (source != null)
				return (from o in source select Mapper.MapProperties<T>(o)).ToList();

			return null;
		}

		public static IEnumerable<T> MapGroup<T>(this IEnumerable<Object> source, PropertyNameTriggers propertyNameTriggers, Aliases aliases, Exclusions exclusions)
			where T: class, new()
		{
			if (source != null)
				return (from o in source select Mapper.MapProperties<T>(o, propertyNameTriggers, aliases, exclusions)).ToList();

			return null;
		}

		/// <summary>
		/// Same as the overload above, but forwards data-type triggers instead of property-name
		/// triggers.
		/// </summary>
		public static IEnumerable<T> MapGroup<T>(this IEnumerable<Object> source, DataTypeTriggers dataTypeTriggers, Aliases aliases, Exclusions exclusions)
			where T: class, new()
		{
			if (source != null)
				return (from o in source select Mapper.MapProperties<T>(o, dataTypeTriggers, aliases, exclusions)).ToList();

			return null;
		}
	}
}
