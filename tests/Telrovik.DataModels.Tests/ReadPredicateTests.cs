using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Data.Entity;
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
            var handler = (IEntityPermissionHandler<Planbuchung>)Datenserver.CreatePermissionHandler(typeof(Planbuchung));
            var predicate = handler.GetRequiredPredicate(person);
            using var context = Datenserver.CreateContext();

            var sql = context.Set<Planbuchung>().ExtendedWhere(predicate).ToString();
            var select = context.Set<Kostenträger>().ExtendedSelect(k => PermissionChecker.IsAllowed(k, person, true)).ToString();

            Assert.Contains("[dbo].[AccessListPersons]", sql);
            Assert.Contains("[dbo].[AccessListIntermediates]", sql);
            Assert.Contains("@p__linq__0", sql);
            Assert.Contains("[VerantwortlicherId]", select);
            Assert.Equal(new[] { erlaubt }, new[] { erlaubt, fremd }.AsQueryable().ExtendedWhere(predicate));
            Assert.True(RechnungPermissionHandler.IsAufteilungPermissioned(erlaubt, person));
            Assert.False(RechnungPermissionHandler.IsAufteilungPermissioned(fremd, person));
        }

        [Fact]
        public void EveryPermissionHandlersPredicatesTranslateToSql()
        {
            var admin = Fixtures.Person(1, Administration);
            using var context = Datenserver.CreateContext();
            var entityTypes = typeof(Minimal).Assembly.GetTypes().Where(t => !t.IsAbstract && t.GetCustomAttribute<PermissionHandlerAttribute>(false) != null);
            var sql = typeof(ReadPredicateTests).GetMethod(nameof(Sql), BindingFlags.NonPublic | BindingFlags.Static);

            foreach (var entityType in entityTypes)
            {
                var handler = Datenserver.CreatePermissionHandler(entityType);
                foreach (var name in new[] { "GetRequiredPredicate", "GetPredicate" })
                {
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

            Assert.Equal(new[] { erweitert, verantwortet }, new[] { erweitert, verantwortet, lesend, ohneKostenstelle }.AsQueryable().ExtendedWhere(predicate));
            Assert.Equal(new[] { erweitert, verantwortet }, new[] { erweitert, verantwortet, lesend, ohneKostenstelle }.Where(predicate.Compile()));
        }

        [Fact]
        public void CheckDeniedMustBeAConstantToTranslate()
        {
            var person = Fixtures.Person(1);
            var checkDenied = true;
            using var context = Datenserver.CreateContext();

            Assert.Throws<InvalidOperationException>(() => context.Set<Steigerung>().ExtendedWhere(s => PermissionChecker.IsKostenartAllowed(s, person, checkDenied)));
        }

        private static string Sql<T>(DbContext context, Expression<Func<T, bool>> predicate) where T : class
            => context.Set<T>().ExtendedWhere(predicate).ToString();
    }
}
