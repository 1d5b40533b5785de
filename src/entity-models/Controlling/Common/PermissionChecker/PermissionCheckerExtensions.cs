/*
 * Wraps IQueryable Where and Select so each lambda is first rewritten by a shared
 * PermissionCheckerLinqProvider visitor before the query provider receives it.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Staff;
using DelegateDecompiler;
using Telrovik.DataModels.Base;

namespace Telrovik.DataModels.Controlling.Common
{
    public static class PermissionCheckerExtensions
    {
        /// <summary>
        /// A single static visitor instance serves every call.
        /// </summary>
        static PermissionCheckerLinqProvider provider = new PermissionCheckerLinqProvider();

        /// <summary>
        /// The cast back throws if the visitor returns an expression of a different type.
        /// </summary>
        static Expression<Func<T1, T2>> Convert<T1, T2>(Expression<Func<T1, T2>> expression) =>
            (Expression<Func<T1, T2>>)provider.Visit(expression);

        public static IQueryable<TSource> ExtendedWhere<TSource>(
            this IQueryable<TSource> source,
            Expression<Func<TSource, bool>> predicate
        ) => source.Where(Convert(predicate));

        public static IQueryable<TResult> ExtendedSelect<TSource, TResult>(
            this IQueryable<TSource> source,
            Expression<Func<TSource, TResult>> selector
        ) => source.Select(Convert(selector));
    }
}
