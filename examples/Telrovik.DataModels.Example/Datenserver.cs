using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Permission;

namespace Telrovik.DataModels.Example
{
    /// <summary>
    /// Der Teil des Datenservers, den die Bibliothek braucht, und nicht mehr: das EF6-Modell für SQL Server ohne Datenbank
    /// und die Permission-Handler aus den Attributen der Entitäten. Keine Verbindung wird geöffnet.
    /// </summary>
    public static class Datenserver
    {
        private static readonly Lazy<DbCompiledModel> model = new Lazy<DbCompiledModel>(BuildModel);

        /// <summary>
        /// Baut das Modell wie der Datenserver: alle Konfigurationen und alle Entitäten der Bibliothek.
        /// </summary>
        public static DbCompiledModel BuildModel()
        {
            var library = typeof(Minimal).Assembly;
            var builder = new DbModelBuilder();
            builder.Configurations.AddFromAssembly(library);
            foreach (var type in library.GetTypes().Where(t => typeof(Minimal).IsAssignableFrom(t) && !t.IsAbstract && t.GetCustomAttribute<NotMappedAttribute>() == null))
                builder.RegisterEntityType(type);
            return builder.Build(new DbProviderInfo("System.Data.SqlClient", "2012")).Compile();
        }

        /// <summary>
        /// Ein Kontext über dem Modell und einer nicht geöffneten Verbindung: er erzeugt SQL, fragt aber nichts ab.
        /// </summary>
        public static DbContext CreateContext()
        {
            Database.SetInitializer<DbContext>(null);
            return new DbContext(new SqlConnection(), model.Value, true);
        }

        /// <summary>
        /// Erzeugt den Handler aus dem [PermissionHandler] des Entitätstyps.
        /// </summary>
        public static IEntityPermissionHandler CreatePermissionHandler(Type entityType)
            => (IEntityPermissionHandler)Activator.CreateInstance(entityType.GetCustomAttribute<PermissionHandlerAttribute>().HandlerType);
    }
}
