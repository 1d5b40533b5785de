/*
 * Runs the handlers from Datenserver.CreatePermissionHandler against in-memory entities and checks
 * CanCreate and IsWritable. Planning bookings depend on the system year and the person's planning
 * function, and a Planstand locks a Forecastbuchung even for an admin. An Istbuchung from an IBL
 * source needs Vollzugriff on its Kostenart and the current system year. Kostenstellenkapazität
 * depends on year, Ist quarter and responsibility, while Artikel, Auftrag, types bound to a
 * Kostenart, Rechnung and business objects each check their own ACL or function. Local helpers let
 * each assert read as one case.
 */
using System;
using System.Linq;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Controlling.IBL;
using Telrovik.DataModels.Controlling.Kapazitäten;
using Telrovik.DataModels.Example;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Rechnung;
using Telrovik.DataModels.Staff;
using Xunit;
using static Telrovik.Shared.Functions;
using static Telrovik.Shared.Functions.ControllingFunctions;

namespace Telrovik.DataModels.Tests
{
    public class PermissionHandlerTests
    {
        [Fact]
        public void PermissionHandlerAttributeDecidesCreateAndWriteRights()
        {
            var planer = Fixtures.Person(1, FinanzcontrollingFunctions.Plan);
            // Same id as planer but no function, so any difference in results comes from the
            // function alone.
            var ohneFunktion = Fixtures.Person(1);
            var buchung = Fixtures.Buchung<Planbuchung>(planer, Fixtures.SystemYear + 1);
            var handler = Datenserver.CreatePermissionHandler(typeof(Planbuchung));

            Assert.True(handler.CanCreate(planer));
            Assert.True(buchung.IsWritable(planer));
            // A booking built for another person is not writable by planer despite the Plan
            // function.
            Assert.False(Fixtures.Buchung<Planbuchung>(Fixtures.Person(2), Fixtures.SystemYear + 1).IsWritable(planer));
            Assert.False(handler.CanCreate(ohneFunktion));
            Assert.False(buchung.IsWritable(ohneFunktion));
        }

        [Fact]
        public void PlanAndForecastBookingsFollowTheSystemYear()
        {
            var year = Fixtures.SystemYear;
            var planer = Fixtures.Person(1, FinanzcontrollingFunctions.Plan);
            var mittelfristig = Fixtures.Person(1, FinanzcontrollingFunctions.MittelfristigePläne);
            var forecaster = Fixtures.Person(1, FinanzcontrollingFunctions.Forecast);
            var admin = Fixtures.Person(1, Administration);
            // Builds the handler for T and a booking for person in period periode, then asks
            // whether person may write it.
            bool Writable<T>(Person person, int periode) where T : Buchung, new()
                => Datenserver.CreatePermissionHandler(typeof(T)).IsWritable(Fixtures.Buchung<T>(person, periode), person);

            // Plan allows only year + 1: the current year and year + 2 fail. MittelfristigePläne
            // rejects year + 1 but accepts year + 3, and Administration may also write the current
            // year.
            Assert.False(Writable<Planbuchung>(planer, year));
            Assert.True(Writable<Planbuchung>(planer, year + 1));
            Assert.False(Writable<Planbuchung>(planer, year + 2));
            Assert.False(Writable<Planbuchung>(mittelfristig, year + 1));
            Assert.True(Writable<Planbuchung>(mittelfristig, year + 3));
            Assert.True(Writable<Planbuchung>(admin, year));
            // Forecast is the reverse: it allows only the current year, though an admin may also
            // write year + 1.
            Assert.True(Writable<Forecastbuchung>(forecaster, year));
            Assert.False(Writable<Forecastbuchung>(forecaster, year + 1));
            Assert.True(Writable<Forecastbuchung>(admin, year + 1));
        }

        [Fact]
        public void PlanstandLocksPlanungsbuchungenEvenForAdmins()
        {
            var admin = Fixtures.Person(1, Administration);
            var buchung = Fixtures.Buchung<Forecastbuchung>(admin, Fixtures.SystemYear);
            var handler = Datenserver.CreatePermissionHandler(typeof(Forecastbuchung));

            Assert.True(handler.IsWritable(buchung, admin));
            // Any Planstand, even a new empty one, makes the booking read-only for an admin who
            // could write it a moment ago.
            buchung.Planstand = new Planstand();
            Assert.False(handler.IsWritable(buchung, admin));
        }

        [Fact]
        public void IstbuchungFromIblNeedsFinanzcontrollingVollzugriffOnTheKostenartAndTheSystemYear()
        {
            var year = Fixtures.SystemYear;
            var buchhalter = Fixtures.Person(1, FinanzcontrollingFunctions.Ist);
            var controller = Fixtures.Person(1, Finanzcontrolling);
            var handler = Datenserver.CreatePermissionHandler(typeof(Istbuchung));
            // The Kostenstelle grants controller ErweiterterZugriff, the Kostenart grants
            // controller kostenartRechte, and Quelle marks the booking's source.
            Istbuchung Buchung(int periode, ExtendedPermission kostenartRechte, string quelle)
            {
                var buchung = Fixtures.Buchung<Istbuchung>(
                    Fixtures.Kostenstelle(Fixtures.Acl(Fixtures.Entry(controller, rights: ExtendedPermission.ErweiterterZugriff))),
                    Fixtures.Kostenart(Fixtures.Acl(Fixtures.Entry(controller, rights: kostenartRechte))),
                    periode);
                buchung.Quelle = quelle;
                return buchung;
            }

            // A booking from a source outside IBL in the previous year is writable by an Ist
            // holder.
            Assert.True(handler.IsWritable(Buchung(year - 1, ExtendedPermission.None, "FiBu"), buchhalter));
            // IBL bookings are refused to an Ist holder even with Vollzugriff. The controller
            // needs Vollzugriff on the Kostenart and the current year, so None or year - 1 fails;
            // both IblQuelle and IblAuftragQuelle are checked.
            Assert.False(handler.IsWritable(Buchung(year, ExtendedPermission.Vollzugriff, Istbuchung.IblQuelle), buchhalter));
            Assert.False(handler.IsWritable(Buchung(year, ExtendedPermission.None, Istbuchung.IblAuftragQuelle), controller));
            Assert.False(handler.IsWritable(Buchung(year - 1, ExtendedPermission.Vollzugriff, Istbuchung.IblQuelle), controller));
            Assert.True(handler.IsWritable(Buchung(year, ExtendedPermission.Vollzugriff, Istbuchung.IblAuftragQuelle), controller));
        }

        [Fact]
        public void KostenstellenkapazitätFollowsTheSystemYearAndTheIstQuarter()
        {
            var personal = Fixtures.Person(1, Personalverwaltung);
            var handler = Datenserver.CreatePermissionHandler(typeof(Kostenstellenkapazität));
            // Builds a capacity owned by personal and asks whether personal may write it; quartal
            // is only meaningful for Ist.
            bool Writable(BasisType basis, int year, byte? quartal = null)
                => handler.IsWritable(new Kostenstellenkapazität { BasisType = basis, BasisYear = (short)year, Quartal = quartal, Person = personal }, personal);

            // WithSettings applies the system date and the Ist-quarter switch for the callback.
            // Plan fails for the system year and passes two years on, Forecast passes only for the
            // system year, and Ist passes only for the quarter holding the system date.
            Fixtures.WithSettings(s => (s.SystemDate, s.PersonalkapazitätenIstQuartal) = (new DateTime(2026, 5, 15), true), () =>
            {
                Assert.False(Writable(BasisType.Plan, 2026));
                Assert.True(Writable(BasisType.Plan, 2028));
                Assert.False(Writable(BasisType.Forecast, 2027));
                Assert.True(Writable(BasisType.Forecast, 2026));
                Assert.True(Writable(BasisType.Ist, 2026, 2));
                Assert.False(Writable(BasisType.Ist, 2026, 1));
                Assert.False(Writable(BasisType.Ist, 2026, 3));
            });
        }

        [Fact]
        public void KostenstellenkapazitätOfOthersNeedsTheKostenstelleOrTheDepartment()
        {
            var leiter = Fixtures.Person(1);
            var mitarbeiter = Fixtures.Person(2, Kapazitäten);
            // The capacity's Kostenstelle has an empty list, so leiter has no route through the
            // ACL, while mitarbeiter holds Kapazitäten and owns the record.
            var kapazität = new Kostenstellenkapazität { BasisType = BasisType.Ist, BasisYear = (short)Fixtures.SystemYear, Person = mitarbeiter, Kostenstelle = Fixtures.Kostenstelle(Fixtures.Acl()) };
            var handler = Datenserver.CreatePermissionHandler(typeof(Kostenstellenkapazität));

            Assert.True(handler.IsWritable(kapazität, mitarbeiter));
            Assert.False(handler.IsWritable(kapazität, leiter));
            // Being Verantwortlicher of the employee's Abteilung, matched by id, makes leiter a
            // writer.
            mitarbeiter.Abteilung = new Kostenstelle { AccessControlList = Fixtures.Acl(), VerantwortlicherId = leiter.Id };
            Assert.True(handler.IsWritable(kapazität, leiter));
            mitarbeiter.Abteilung = null;
            // With no department, being Stellvertreter of the capacity's own Kostenstelle works as
            // well.
            kapazität.Kostenstelle.StellvertreterId = leiter.Id;
            Assert.True(handler.IsWritable(kapazität, leiter));
        }

        [Fact]
        public void ArtikelAndAuftragNeedTheKostenartAndTheCostObjects()
        {
            // Planer shares id 1 with person, and the deny later set on person's Kostenart entry
            // blocks planer too.
            var planer = Fixtures.Person(1, ZentralePlanung);
            var person = Fixtures.Person(1);
            var kostenart = Fixtures.Kostenart(Fixtures.Acl(Fixtures.Entry(person)));
            var kostenstelle = Fixtures.Kostenstelle(Fixtures.Acl(Fixtures.Entry(person)));
            var artikel = new Artikel { Kostenart = kostenart, Kostenstelle = kostenstelle };
            var auftrag = new Auftrag { Auftragsart = new Auftragsart { Kostenart = kostenart }, Kostenstelle = kostenstelle };
            var artikelHandler = Datenserver.CreatePermissionHandler(typeof(Artikel));
            var auftragHandler = Datenserver.CreatePermissionHandler(typeof(Auftrag));

            // A plain entry on both objects gives person neither create nor write rights on
            // Artikel, while the ZentralePlanung function does.
            Assert.False(artikelHandler.CanCreate(person));
            Assert.False(artikelHandler.IsWritable(artikel, person));
            Assert.True(artikelHandler.IsWritable(artikel, planer));
            Assert.False(auftragHandler.IsWritable(auftrag, person));
            // ErweiterterZugriff on the Kostenstelle suffices for an Auftrag until its Kostenart
            // is marked ZentralePlanung; after that only the function holder may write.
            kostenstelle.AccessControlList.Persons.Single().ExtendedPermissions = ExtendedPermission.ErweiterterZugriff;
            Assert.True(auftragHandler.IsWritable(auftrag, person));
            kostenart.ZentralePlanung = true;
            Assert.False(auftragHandler.IsWritable(auftrag, person));
            Assert.True(auftragHandler.IsWritable(auftrag, planer));
            kostenart.AccessControlList.Persons.Single().Permission = PermissionAccess.Deny;
            Assert.False(auftragHandler.IsWritable(auftrag, planer));
            Assert.False(artikelHandler.IsWritable(artikel, planer));
        }

        [Fact]
        public void KostenartHandlersNeedVollzugriffOrAnUndeniedEntry()
        {
            var person = Fixtures.Person(1);
            var kostenart = Fixtures.Kostenart(Fixtures.Acl(Fixtures.Entry(person)));
            // Resolves the handler from the entity's runtime type.
            bool Writable(object entity) => Datenserver.CreatePermissionHandler(entity.GetType()).IsWritable(entity, person);

            // With a plain entry, Auftragsart and Verteilungsart need Vollzugriff on the
            // Kostenart, while Steigerung and Plankommentar accept any entry that is not a deny.
            Assert.False(Writable(new Auftragsart { Kostenart = kostenart }));
            Assert.False(Writable(new Verteilungsart { Kostenart = kostenart }));
            Assert.True(Writable(new Steigerung { Kostenart = kostenart }));
            Assert.True(Writable(new Plankommentar { KostenartId = kostenart.Id, Kostenart = kostenart }));
            // A Plankommentar tied to a Bilanzposition and no Kostenart is writable without any
            // entry.
            Assert.True(Writable(new Plankommentar { BilanzpositionId = 1 }));
            kostenart.AccessControlList.Persons.Single().ExtendedPermissions = ExtendedPermission.Vollzugriff;
            Assert.True(Writable(new Auftragsart { Kostenart = kostenart }));
            Assert.True(Writable(new Verteilungsart { Kostenart = kostenart }));
            // A deny entry turns Steigerung and Plankommentar read-only.
            kostenart.AccessControlList.Persons.Single().Permission = PermissionAccess.Deny;
            Assert.False(Writable(new Steigerung { Kostenart = kostenart }));
            Assert.False(Writable(new Plankommentar { KostenartId = kostenart.Id, Kostenart = kostenart }));
        }

        [Fact]
        public void RechnungIsLockedWhenRejectedAndDuringAProvisionForOthers()
        {
            var person = Fixtures.Person(1);
            var rückstellung = Fixtures.Person(2);
            var sachbearbeitung = Fixtures.Person(3, RechnungseingangFunctions.AlleRechnungenAnzeigenFunctions.RechnungenStartenFunctions.AlleRechnungenBearbeiten);
            var handler = Datenserver.CreatePermissionHandler(typeof(Rechnung.Rechnung));

            Assert.True(handler.IsWritable(new Rechnung.Rechnung(), person));
            // A set RejectedById locks the invoice even for the AlleRechnungenBearbeiten holder.
            Assert.False(handler.IsWritable(new Rechnung.Rechnung { RejectedById = 3 }, sachbearbeitung));
            // A future RückstellungFrist locks out everyone except the Rückstellung person and the
            // AlleRechnungenBearbeiten holder; a past deadline releases the invoice.
            var zurückgestellt = new Rechnung.Rechnung { RückstellungPersonId = rückstellung.Id, RückstellungFrist = DateTime.Now.AddDays(7) };
            Assert.False(handler.IsWritable(zurückgestellt, person));
            Assert.True(handler.IsWritable(zurückgestellt, rückstellung));
            Assert.True(handler.IsWritable(zurückgestellt, sachbearbeitung));
            zurückgestellt.RückstellungFrist = DateTime.Now.AddDays(-1);
            Assert.True(handler.IsWritable(zurückgestellt, person));
        }

        [Fact]
        public void BusinessObjectsAreWritableByResponsibleOrAclWritersAndSumsByMasterDataEditors()
        {
            var person = Fixtures.Person(1);
            var stammdaten = Fixtures.Person(1, StammdatenBearbeiten);
            // A read entry alone does not make the Projekt writable; Write permission or being
            // Stellvertreter does.
            var projekt = new Projekt { AccessControlList = Fixtures.Acl(Fixtures.Entry(person)) };
            var kostenart = Fixtures.Kostenart(Fixtures.Acl());

            Assert.False(projekt.IsWritable(person));
            projekt.AccessControlList.Persons.Single().Permission = PermissionAccess.Write;
            Assert.True(projekt.IsWritable(person));
            Assert.True(new Projekt { AccessControlList = Fixtures.Acl(), StellvertreterId = person.Id }.IsWritable(person));
            Assert.False(kostenart.IsWritable(person));
            // A group entry with write access opens the Kostenart.
            Fixtures.AddGroupEntry(kostenart.AccessControlList, person, canWrite: true);
            Assert.True(kostenart.IsWritable(person));
            // Cluster needs StammdatenBearbeiten, and that function allows creating a
            // Geschäftsfeld but not a Projekt, while Saisonkurve is writable by anyone.
            Assert.False(new Cluster().IsWritable(person));
            Assert.True(new Cluster().IsWritable(stammdaten));
            Assert.True(Datenserver.CreatePermissionHandler(typeof(Geschäftsfeld)).CanCreate(stammdaten));
            Assert.False(Datenserver.CreatePermissionHandler(typeof(Projekt)).CanCreate(stammdaten));
            Assert.True(new Saisonkurve().IsWritable(person));
        }
    }
}
