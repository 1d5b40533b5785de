/*
 * Builds in-memory test data: persons with functions, access lists with person and group entries,
 * cost objects with fixed ids, and bookings. It also offers helpers that run validation and change
 * the shared settings for one action. Every access list entry points back to its list. Because the
 * settings are one shared instance, test parallelization is turned off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using Telrovik.Shared;
using Telrovik.Utils.Settings;
using Xunit;

// Die Tests ändern die gemeinsamen Einstellungen (SettingsProvider<Settings>.Default).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Telrovik.DataModels.Tests
{
    /// <summary>
    /// Testdaten: Personen, Zugriffslisten und Kostenobjekte im Speicher.
    /// </summary>
    internal static class Fixtures
    {
        /// <summary>
        /// The year of the shared settings' system date, not of the clock.
        /// </summary>
        public static int SystemYear => SettingsProvider<Settings>.Default.SystemDate.Year;

        public static Person Person(int id, params Function[] functions)
        {
            // FunctionAllocations starts empty so AddAllowedFunction has a list to add to; the
            // names and PN derive from the id.
            var person = new Person { Id = id, Vorname = "Vorname" + id, Nachname = "Nachname" + id, PN = id.ToString(), FunctionAllocations = new List<PersonFunctionAllocation>() };
            foreach (var function in functions)
                person.AddAllowedFunction(function);
            return person;
        }

        public static AccessListPerson Entry(Person person, PermissionAccess permission = PermissionAccess.Read, ExtendedPermission rights = ExtendedPermission.None)
            => new AccessListPerson { Principal = person, PrincipalId = person.Id, Permission = permission, ExtendedPermissions = rights };

        public static AccessControlList Acl(params AccessListPerson[] entries)
        {
            // Groups starts empty so AddGroupEntry can add to it.
            var acl = new AccessControlList { Persons = entries.ToList(), Groups = new List<AccessListGroup>() };
            // Sets the back-reference that the given entries lack.
            foreach (var entry in entries)
                entry.AccessControlList = acl;
            return acl;
        }

        /// <summary>
        /// Ein Gruppeneintrag der Zugriffsliste, über den <paramref name="member"/> die Rechte erhält.
        /// </summary>
        public static void AddGroupEntry(AccessControlList acl, Person member, ExtendedPermission rights = ExtendedPermission.None, bool canWrite = false)
            => acl.Groups.Add(new AccessListGroup
            {
                AccessControlList = acl,
                Intermediates = new List<AccessListIntermediate> { new AccessListIntermediate { Person = member, PersonId = member.Id, ExtendedPermissions = rights, CanWrite = canWrite } }
            });

        /// <summary>
        /// With the fixed id 10, two cost centres from this helper compare equal by id.
        /// </summary>
        public static Kostenstelle Kostenstelle(AccessControlList acl)
            => new Kostenstelle { Id = 10, Nummer = "1000", Name = "Vertrieb", AccessControlList = acl };

        public static Kostenart Kostenart(AccessControlList acl)
            => new Kostenart { Id = 20, Nummer = "4711", Name = "Reisekosten", AccessControlList = acl };

        public static Kostenträger Kostenträger(AccessControlList acl, bool steuerbar = true)
            => new Kostenträger { Id = 30, Nummer = "K1", Name = "Beratung", AccessControlList = acl, Leistungstyp = new Leistungstyp { IsSteuerbar = steuerbar } };

        /// <summary>
        /// Eine Buchung, deren Kostenart die Person zulässt und deren Kostenstelle sie mit erweitertem Zugriff berechtigt.
        /// </summary>
        public static T Buchung<T>(Person person, int year) where T : Buchung, new()
            => Buchung<T>(Kostenstelle(Acl(Entry(person, rights: ExtendedPermission.ErweiterterZugriff))), Kostenart(Acl(Entry(person))), year);

        /// <summary>
        /// Sets both the navigation and the id for cost centre and cost type, so code that reads
        /// either one finds a value.
        /// </summary>
        public static T Buchung<T>(Kostenstelle kostenstelle, Kostenart kostenart, int year) where T : Buchung, new()
            => new T
            {
                // Periode falls in June of the given year.
                Text = "Buchung",
                Betrag = 100m,
                Periode = new DateTime(year, 6, 1),
                Kostenstelle = kostenstelle,
                KostenstelleId = kostenstelle.Id,
                Kostenart = kostenart,
                KostenartId = kostenart.Id
            };

        public static List<ValidationResult> Validate(object entity)
        {
            var results = new List<ValidationResult>();
            // Passing true checks every attribute, not just Required; IValidatableObject.Validate
            // runs only if all attribute checks pass.
            Validator.TryValidateObject(entity, new ValidationContext(entity), results, true);
            return results;
        }

        public static void WithSettings(Action<Settings> change, Action action)
        {
            var settings = SettingsProvider<Settings>.Default;
            // Only these two settings are saved; anything else that change alters stays changed.
            var (systemDate, istQuartal) = (settings.SystemDate, settings.PersonalkapazitätenIstQuartal);
            change(settings);
            // Restoring in finally keeps a failing assertion from leaking settings into later
            // tests.
            try
            {
                action();
            }
            finally
            {
                (settings.SystemDate, settings.PersonalkapazitätenIstQuartal) = (systemDate, istQuartal);
            }
        }
    }
}
