/*
 * Builds the EF6 model without a database and counts the tables in its SQL Server script. It then
 * tries one plan booking for one person: the handler from Planbuchung's attribute rules on create
 * and write, validation runs before and after the cost centre is locked, and the handler's read
 * predicate is printed as SQL through the same context.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Text.RegularExpressions;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Example;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using Telrovik.Shared;
using Telrovik.Utils.Settings;

// 1. Das EF6-Modell und sein SQL-Server-Schema, ohne Datenbank
using var context = Datenserver.CreateContext();
var schema = ((IObjectContextAdapter)context).ObjectContext.CreateDatabaseScript();
Console.WriteLine($"Schema: {Regex.Matches(schema, "create table").Count} Tabellen");

// 2. Eine Planbuchung für das Jahr nach dem Systemdatum, auf Objekte, deren Zugriffslisten die Person zulassen
var person = new Person { Id = 1, Vorname = "Erika", Nachname = "Mustermann", PN = "1001" };
person.AddAllowedFunction(Functions.ControllingFunctions.FinanzcontrollingFunctions.Plan);

// Each list holds only the person, with write access and the given extended rights, and no groups,
// so checks on either object rest on that one entry.
AccessControlList Zugriffsliste(ExtendedPermission rechte) => new AccessControlList
{
    Persons = new List<AccessListPerson> { new AccessListPerson { Principal = person, PrincipalId = person.Id, Permission = PermissionAccess.Write, ExtendedPermissions = rechte } },
    Groups = new List<AccessListGroup>()
};
var kostenstelle = new Kostenstelle { Id = 10, Nummer = "1000", Name = "Vertrieb", AccessControlList = Zugriffsliste(ExtendedPermission.ErweiterterZugriff) };
var kostenart = new Kostenart { Id = 20, Nummer = "4711", Name = "Reisekosten", AccessControlList = Zugriffsliste(ExtendedPermission.None) };
// A system year of N gives 1 March of N+1. Both the navigation objects and their Ids are set, so
// in-memory checks see the objects themselves.
var buchung = new Planbuchung
{
    Text = "Messe",
    Betrag = 1200m,
    Periode = new DateTime(SettingsProvider<Settings>.Default.SystemDate.Year + 1, 3, 1),
    Kostenstelle = kostenstelle,
    KostenstelleId = kostenstelle.Id,
    Kostenart = kostenart,
    KostenartId = kostenart.Id
};

// Throws if Planbuchung lacks the attribute or if its handler is not the generic handler for
// Planbuchung.
var handler = (IEntityPermissionHandler<Planbuchung>)Datenserver.CreatePermissionHandler(typeof(Planbuchung));
Console.WriteLine($"{handler.GetType().Name} für {person}: CanCreate {handler.CanCreate(person)}, IsWritable {handler.IsWritable(buchung, person)}");

void Validiere(string fall)
{
    var ergebnisse = new List<ValidationResult>();
    // With validateAllProperties true, every property attribute is checked. The bool result is
    // ignored because the list already carries the outcome.
    Validator.TryValidateObject(buchung, new ValidationContext(buchung), ergebnisse, true);
    Console.WriteLine($"Validierung {fall}: {(ergebnisse.Any() ? string.Join(" ", ergebnisse.Select(e => e.ErrorMessage)) : "keine Fehler")}");
}
Validiere("wie angelegt");
// The same booking is validated again, so any new message comes from this flag.
kostenstelle.Planungssperre = true;
Validiere("mit Planungssperre der Kostenstelle");

// 3. Das SQL, das EF6 aus dem GetRequiredPredicate des Handlers für die Person macht
Console.WriteLine("SQL der Leseberechtigung:");
// The connection is never opened, so printing the query yields its SQL text, not rows.
Console.WriteLine(context.Set<Planbuchung>().ExtendedWhere(handler.GetRequiredPredicate(person)).ToString());
