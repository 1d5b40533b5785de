/*
 * Checks read predicates from entity permission handlers in two ways: translated to SQL through
 * ExtendedWhere on an Entity Framework set, and applied in memory, where both must select the same
 * objects. One test walks every non-abstract type with a PermissionHandlerAttribute, invokes
 * GetRequiredPredicate and GetPredicate by reflection and passes each result to the generic Sql
 * helper to force translation. Other tests cover Kostenträger read through their Kostenstelle,
 * parent nodes read through their children, and the need for a constant checkDenied.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Example;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Rechnung;
using Xunit;
using static Telrovik.Shared.Functions;

namespace Telrovik.DataModels.Tests
{
    public class ReadPredicateTests
    {
        [Fact]
        public void RequiredPredicateBecomesSqlAndFiltersObjectsLikeTheObjectRule()
        {
            var person = Fixtures.Person(7);
            var erlaubt = Fixtures.Buchung<Planbuchung>(person, 2030);
            var fremd = Fixtures.Buchung<Planbuchung>(Fixtures.Person(8), 2030);
            // Denied on the Kostenstelle even though the Kostenart grants Vollzugriff, so this
            // booking must drop out.
            var verweigert = Fixtures.Buchung<Planbuchung>(
                Fixtures.Kostenstelle(Fixtures.Acl(Fixtures.Entry(person, PermissionAccess.Deny))),
                Fixtures.Kostenart(Fixtures.Acl(Fixtures.Entry(person, rights: ExtendedPermission.Vollzugriff))),
                2030);
            var handler = (IEntityPermissionHandler<Planbuchung>)Datenserver.CreatePermissionHandler(typeof(Planbuchung));
            var predicate = handler.GetRequiredPredicate(person);
            using var context = Datenserver.CreateContext();

            // ToString on the query yields its SQL without running it; the asserts look only for
            // the ACL tables and the parameter for the captured person.
            var sql = context.Set<Planbuchung>().ExtendedWhere(predicate).ToString();
            var select = context.Set<Kostenträger>().ExtendedSelect(k => PermissionChecker.IsAllowed(k, person, true)).ToString();

            Assert.Contains("[dbo].[AccessListPersons]", sql);
            Assert.Contains("[dbo].[AccessListIntermediates]", sql);
            Assert.Contains("@p__linq__0", sql);
            Assert.Contains("[VerantwortlicherId]", select);
            // The same predicate over an in-memory queryable keeps only erlaubt, matching the
            // RechnungPermissionHandler check.
            Assert.Equal(new[] { erlaubt }, new[] { erlaubt, fremd, verweigert }.AsQueryable().ExtendedWhere(predicate));
            Assert.Equal(new[] { erlaubt }, new[] { erlaubt, fremd, verweigert }.Where(b => RechnungPermissionHandler.IsAufteilungPermissioned(b, person)));
        }

        [Fact]
        public void EveryPermissionHandlersPredicatesTranslateToSql()
        {
            var admin = Fixtures.Person(1, Administration);
            using var context = Datenserver.CreateContext();
            // Inherit is false, so only types that declare the attribute themselves are taken.
            var entityTypes = typeof(Minimal).Assembly.GetTypes().Where(t => !t.IsAbstract && t.GetCustomAttribute<PermissionHandlerAttribute>(false) != null);
            // Sql is private, static and generic, so it is fetched with NonPublic | Static and
            // closed over each predicate's parameter type.
            var sql = typeof(ReadPredicateTests).GetMethod(nameof(Sql), BindingFlags.NonPublic | BindingFlags.Static);

            foreach (var entityType in entityTypes)
            {
                var handler = Datenserver.CreatePermissionHandler(entityType);
                foreach (var name in new[] { nameof(IEntityPermissionHandler<EntityBase>.GetRequiredPredicate), nameof(IEntityPermissionHandler<EntityBase>.GetPredicate) })
                {
                    // The handler is untyped here, so both methods are looked up by name on its
                    // runtime type; nameof on EntityBase only supplies the names, and a null
                    // predicate is skipped.
                    var predicate = (LambdaExpression)handler.GetType().GetMethod(name).Invoke(handler, new object[] { admin });
                    if (predicate != null)
                        Assert.StartsWith("SELECT", (string)sql.MakeGenericMethod(predicate.Parameters[0].Type).Invoke(null, new object[] { context, predicate }));
                }
            }
        }

        [Fact]
        public void KostenträgerAreReadableThroughTheirKostenstellesExtendedAccessOrResponsibility()
        {
            var person = Fixtures.Person(1);
            var erweitert = Fixtures.Kostenträger(Fixtures.Acl());
            erweitert.Kostenstelle = Fixtures.Kostenstelle(Fixtures.Acl(Fixtures.Entry(person, rights: ExtendedPermission.ErweiterterZugriff)));
            var verantwortet = Fixtures.Kostenträger(Fixtures.Acl());
            verantwortet.Kostenstelle = new Kostenstelle { AccessControlList = Fixtures.Acl(), Verantwortlicher = person, VerantwortlicherId = person.Id };
            var lesend = Fixtures.Kostenträger(Fixtures.Acl());
            lesend.Kostenstelle = Fixtures.Kostenstelle(Fixtures.Acl(Fixtures.Entry(person)));
            var ohneKostenstelle = Fixtures.Kostenträger(Fixtures.Acl(Fixtures.Entry(person)));
            var predicate = ((IEntityPermissionHandler<Kostenträger>)Datenserver.CreatePermissionHandler(typeof(Kostenträger))).GetPredicate(person);

            var alle = new[] { erweitert, verantwortet, lesend, ohneKostenstelle };

            // Only Kostenträger whose Kostenstelle grants ErweiterterZugriff or names the person
            // responsible are readable; a plain entry on the Kostenstelle or on the Kostenträger
            // itself is not enough. The identity comparer checks the very objects, and the
            // compiled predicate must agree with the queryable one.
            Assert.Equal<object>(new[] { erweitert, verantwortet }, alle.AsQueryable().ExtendedWhere(predicate), ReferenceEqualityComparer.Instance);
            Assert.Equal<object>(new[] { erweitert, verantwortet }, alle.Where(predicate.Compile()), ReferenceEqualityComparer.Instance);
        }

        [Fact]
        public void SumNodesAreReadableThroughAnUndeniedLiveObjectBelowThem()
        {
            var person = Fixtures.Person(1);
            var kostenstelle = Fixtures.Kostenstelle(Fixtures.Acl(Fixtures.Entry(person)));
            var verweigert = Fixtures.Kostenstelle(Fixtures.Acl(Fixtures.Entry(person, PermissionAccess.Deny)));
            var kostenart = Fixtures.Kostenart(Fixtures.Acl(Fixtures.Entry(person)));
            // Wraps the node in a one-element queryable and reports whether the required predicate
            // keeps it.
            bool Readable<T>(T node) where T : EntityBase
                => new[] { node }.AsQueryable().ExtendedWhere(((IEntityPermissionHandler<T>)Datenserver.CreatePermissionHandler(typeof(T))).GetRequiredPredicate(person)).Any();

            // A readable Kostenstelle below makes the Geschäftsbereich readable and a denied one
            // does not; a Kostenart with DeletedAt set no longer counts for its Kontengruppe.
            Assert.True(Readable(new Geschäftsbereich { AllChildren = [kostenstelle] }));
            Assert.False(Readable(new Geschäftsbereich { AllChildren = [verweigert] }));
            Assert.True(Readable(new Geschäftsfeld { AllChildren = [Fixtures.Kostenträger(Fixtures.Acl(Fixtures.Entry(person)))] }));
            Assert.True(Readable(new Kontengruppe { AllChildren = [kostenart] }));
            kostenart.DeletedAt = DateTime.Today;
            Assert.False(Readable(new Kontengruppe { AllChildren = [kostenart] }));
        }

        [Fact]
        public void CheckDeniedMustBeAConstantToTranslate()
        {
            var person = Fixtures.Person(1);
            var checkDenied = true;
            using var context = Datenserver.CreateContext();

            // CheckDenied is a captured local rather than a literal, so ExtendedWhere throws while
            // building the query.
            Assert.Throws<InvalidOperationException>(() => context.Set<Steigerung>().ExtendedWhere(s => PermissionChecker.IsKostenartAllowed(s, person, checkDenied)));
        }

        /// <summary>
        /// Reflection target of the all-handlers test: filters the set and returns its SQL text.
        /// </summary>
        private static string Sql<T>(DbContext context, Expression<Func<T, bool>> predicate) where T : class
            => context.Set<T>().ExtendedWhere(predicate).ToString();
    }
}
