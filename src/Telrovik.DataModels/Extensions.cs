/*
 * Query helpers that narrow a set of Minimal entities to the one with a given Id.
 */
using System.Linq;
using System.Linq.Expressions;

using Telrovik.DataModels.Base;

namespace Telrovik.DataModels
{
	public static class Extensions
	{

		public static IQueryable<T> WithId<T>(this IQueryable<T> query, int id) where T : Minimal
		{
			return query.Where(e => e.Id == id);
		}

		/// <summary>
		/// Accepts an optional id, such as a nullable foreign key, without the caller casting it
		/// first.
		/// </summary>
		public static IQueryable<T> WithId<T>(this IQueryable<T> query, int? id) where T : Minimal
		{
			return query.Where(e => e.Id == id);
		}

	}

}
