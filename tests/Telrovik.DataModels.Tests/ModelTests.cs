/*
 * Builds the Entity Framework context from Datenserver and gets the full SQL Server create script
 * from its ObjectContext. The test pins the table count and a few generated table and column
 * names, then checks that generating the script leaves the connection closed.
 */
using System.Data;
using System.Data.Entity.Infrastructure;
using System.Text.RegularExpressions;
using Telrovik.DataModels.Example;
using Xunit;

namespace Telrovik.DataModels.Tests
{
    public class ModelTests
    {
        [Fact]
        public void AllEntitiesAndConfigurationsBuildOneSqlServerSchema()
        {
            using var context = Datenserver.CreateContext();

            var script = ((IObjectContextAdapter)context).ObjectContext.CreateDatabaseScript();

            // Counts every create table statement, so adding or removing a mapped table changes
            // the expected 95.
            Assert.Equal(95, Regex.Matches(script, "create table").Count);
            Assert.Contains("create table [dbo].[KostenstelleBaseKostenstelleBases]", script);
            Assert.Contains("[Anteil_Numerator] [int] not null", script);
            Assert.Contains("create table [dbo].[GehaltsumlageKostenstelles]", script);
            Assert.Equal(ConnectionState.Closed, context.Database.Connection.State);
        }
    }
}
