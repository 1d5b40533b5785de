/*
 * Runs entities through Fixtures.Validate and checks the member names or error messages it
 * returns. A data-driven theory pairs one entity from each validatable type with the member its
 * broken rule should name. Other tests step a Rechnung and its Aufteilung through workflow states,
 * try tax key combinations, change Umlage locks and key bases, and check property paths of
 * conditions. Small static helpers build minimal entities, so each case sets only the fields it is
 * about.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Controlling.IBL;
using Telrovik.DataModels.Controlling.Kapazitäten;
using Telrovik.DataModels.Controlling.Umlage;
using Telrovik.DataModels.Rechnung;
using Telrovik.DataModels.Staff;
using Telrovik.Shared;
using Xunit;

namespace Telrovik.DataModels.Tests
{
    public class ValidationTests
    {
        /// <summary>
        /// Nummer and Name are fixed, so a case varies only the Kostenträgerrelevanz, which
        /// defaults to Optional.
        /// </summary>
        private static Kostenart NeueKostenart(Kostenträgerrelevanz relevanz = Kostenträgerrelevanz.Optional)
            => new Kostenart { Nummer = "4711", Name = "Reisekosten", Kostenträgerrelevanz = relevanz };

        /// <summary>
        /// The key's Name is its type's text and its rate defaults to 0.19. The tax theory gives
        /// the Kostenart's key id 2 so it differs from the Aufteilung's own key, which has id 1.
        /// </summary>
        private static Steuerschlüssel Schlüssel(Steuertyp typ, decimal satz = 0.19m, int id = 1)
            => new Steuerschlüssel { Id = id, Name = typ.ToString(), Typ = typ, Steuersatz = satz };

        /// <summary>
        /// The project runs from 1 January of beginn to 31 December of ende and is named "Projekt "
        /// plus beginn. The last MemberData case expects that name, "Projekt 2020", as a member
        /// name.
        /// </summary>
        private static Projekt NeuesProjekt(int beginn, int ende)
            => new Projekt { Name = "Projekt " + beginn, Nummer = "P" + beginn, Projektbeginn = new DateTime(beginn, 1, 1), Projektende = new DateTime(ende, 12, 31) };

        /// <summary>
        /// Written as Rechnung.Rechnung because Rechnung is also an imported namespace; only the
        /// Sequenznummer and the netto flag are set.
        /// </summary>
        private static Rechnung.Rechnung NeueRechnung(bool netto = false)
            => new Rechnung.Rechnung { Sequenznummer = "R-1", IsNetto = netto };

        /// <summary>
        /// A derived Aufteilung with an extra list marked RequiredForWorkflow("Kostenart"). It
        /// checks that such a subclass, with an empty list, still reports Kostenart inside a
        /// workflow.
        /// </summary>
        private class AufteilungMitBelegen : Aufteilung
        {
            [RequiredForWorkflow("Kostenart")]
            public List<Person> Belege { get; set; }
        }

        /// <summary>
        /// Each case is an entity and the member name expected among its validation results. The
        /// test only checks that this name is present, so other errors may also be reported.
        /// </summary>
        public static IEnumerable<object[]> EntitiesWithAMistake()
        {
            // MemberData needs each case as an object array of the test's arguments.
            object[] Case(object entity, string member) => new[] { entity, member };
            var kostenstelle = new Kostenstelle { Nummer = "1000", Name = "Vertrieb" };

            // Both logins use the username "ab", and the duplicate is reported on
            // LoginInformations.
            yield return Case(new Person { Vorname = "A", Nachname = "B", PN = "1", LoginInformations = new List<LoginInformation> { new() { Username = "ab" }, new() { Username = "ab" } } }, nameof(Person.LoginInformations));
            // A Langzeitprojekt with a Projektbeginn is reported on that field.
            yield return Case(new Projekt { Name = "P", Nummer = "P1", Langzeitprojekt = true, Projektbeginn = DateTime.Today }, nameof(Projekt.Projektbeginn));
            yield return Case(new Artikel { Nummer = "A1", Name = "Artikel", Steuerschlüssel = new Steuerschlüssel { IsDeleted = true } }, nameof(Artikel.Steuerschlüssel));
            yield return Case(new Artikelbuchung { Text = "T", Artikel = new Artikel(), Einzelpreis = -1m }, nameof(Artikelbuchung.Einzelpreis));
            yield return Case(new Planbuchung { Text = "T", Kostenstelle = new Kostenstelle { Planungssperre = true } }, nameof(Buchung.Kostenstelle));
            yield return Case(new Istbuchung { Text = "T", Kostenträger = new Kostenträger { Buchungssperre = true } }, nameof(Buchung.Kostenträger));
            // The Kostenart makes a Kostenträger required, and none is set.
            yield return Case(new Forecastbuchung { Text = "T", Kostenart = NeueKostenart(Kostenträgerrelevanz.Erforderlich) }, nameof(Buchung.Kostenträger));
            yield return Case(new Plankommentar { Beschreibung = "K" }, nameof(Plankommentar.KostenartId));
            // A Quartal set on a Plan capacity is reported on Quartal.
            yield return Case(new Kostenstellenkapazität { Anteil = new Fraction { Numerator = 1, Divisor = 2 }, BasisType = BasisType.Plan, Quartal = 1 }, nameof(Kostenstellenkapazität.Quartal));
            yield return Case(new Kapazitätsverteilung { Anteil = new Fraction { Numerator = 1, Divisor = 2 }, Kostenträger = new Kostenträger { DeletedAt = DateTime.Today } }, nameof(Kapazitätsverteilung.Kostenträger));
            yield return Case(new Steigerung { Kostenart = new Kostenart { DeletedAt = DateTime.Today } }, nameof(Steigerung.Kostenart));
            // NichtSteuerbar with a rate of 0.07 is reported on Steuersatz.
            yield return Case(new Steuerschlüssel { Name = "frei", Typ = Steuertyp.NichtSteuerbar, Steuersatz = 0.07m }, nameof(Steuerschlüssel.Steuersatz));
            // The Wunschtermin falls one day before CreatedAt.
            yield return Case(new Auftrag { Bezeichnung = "A", CreatedAt = DateTime.Today, Wunschtermin = DateTime.Today.AddDays(-1) }, nameof(Auftrag.Wunschtermin));
            yield return Case(new Aufteilung { Rechnung = NeueRechnung(), Kostenart = new Kostenart { Rechnungseingang = RechnungType.Inaktiv } }, nameof(Aufteilung.Kostenart));
            // A set VerantwortlicherId without an Abteilung is reported on Abteilung.
            yield return Case(new Rechnung.Rechnung { Sequenznummer = "R-1", VerantwortlicherId = 1 }, nameof(Rechnung.Rechnung.Abteilung));
            // A PrüfungId puts the Rechnung in a workflow, which needs a Rechnungsnummer.
            yield return Case(new Rechnung.Rechnung { Sequenznummer = "R-1", PrüfungId = 1 }, nameof(Rechnung.Rechnung.Rechnungsnummer));
            yield return Case(new Aufteilungsprüfung { Name = "Prüfung" }, nameof(Prüfung.Persons));
            // RequireObjectPermissions together with AufteilungScope.All is reported on the scope.
            yield return Case(new Rechnungsprüfung { Name = "Prüfung", Persons = new List<Person> { new() }, Groups = new List<Group>(), RequireObjectPermissions = true, AufteilungScope = AufteilungScope.All }, nameof(Rechnungsprüfung.AufteilungScope));
            yield return Case(new Startbeziehung { SourceId = 1, TargetId = 2 }, nameof(PrüfungsbeziehungBase.Source));
            // A Falsch result with no Comment is reported on Comment.
            yield return Case(new Rechnungsprüfungsergebnis { Result = PrüfungsergebnisResult.Falsch }, nameof(Prüfungsergebnis.Comment));
            // IsTrue with a Value of "1" is reported on Value.
            yield return Case(new RechnungCondition { Property = nameof(Rechnung.Rechnung.IsNetto), Operator = ConditionOperator.IsTrue, Value = "1" }, nameof(PropertyCondition.Value));
            yield return Case(new KTrKTrUmlage { Name = "U", Verteilungsschlüssel = new Kostenträgerschlüssel(), Kostenträger = new List<Kostenträger> { new() } }, nameof(KTrKTrUmlage.Verteilungsschlüssel));
            yield return Case(new KStKStUmlage { Name = "U", Umlagenkostenart = NeueKostenart(Kostenträgerrelevanz.Keine) }, nameof(KStKStUmlage.Umlagenkostenart));
            // The key's BasisYear 2020 differs from the Umlage's 2021.
            yield return Case(new KStKTrUmlage { Name = "U", Umlagenkostenart = NeueKostenart(), Verteilungsschlüssel = new Kostenträgerschlüssel { BasisYear = 2020 }, BasisYear = 2021 }, nameof(KStKTrUmlage.Verteilungsschlüssel));
            yield return Case(new VariableKStKStUmlage { Name = "U", BasisType = BasisType.Ist, Quelle = new Kostenstelle { Buchungssperre = true } }, nameof(VariableKStKStUmlage.Quelle));
            yield return Case(new Gehaltsumlage { Name = "U", ProduktiveKostenart = NeueKostenart(Kostenträgerrelevanz.Erforderlich) }, nameof(Gehaltsumlage.ProduktiveKostenart));
            yield return Case(new ProjektKStUmlage { Name = "U", BasisType = BasisType.Plan, Ziel = new Kostenstelle { Planungssperre = true } }, nameof(ProjektKStUmlage.Ziel));
            // The project ends in 2025, before the Umlage year 2030, and the error names the
            // project by its Name.
            yield return Case(new ProjektProjektUmlage { Name = "U", BasisYear = 2030, Projekte = new List<Projekt> { NeuesProjekt(2020, 2025) } }, "Projekt 2020");
        }

        [Theory]
        [MemberData(nameof(EntitiesWithAMistake))]
        public void EveryValidatableEntityReportsItsRule(object entity, string member)
        {
            // Member names from all results are flattened into one sequence.
            Assert.Contains(member, Fixtures.Validate(entity).SelectMany(r => r.MemberNames));
        }

        /// <summary>
        /// Columns give the invoice's netto flag, the Kostenart's key type (null means none), the
        /// Aufteilung's key type, whether the Kostenträger is steuerbar (null means none), the
        /// rate, and a message fragment (null means no errors). In the last row the Kostenart key
        /// keeps its default rate of 0.19 while the Aufteilung's is 0.07, so the rates differ.
        /// </summary>
        [Theory]
        [InlineData(true, Steuertyp.Brutto, Steuertyp.Brutto, null, 0.19, "für Bruttorechnungen fest")]
        [InlineData(false, Steuertyp.Netto, Steuertyp.Netto, null, 0.19, "für Nettorechnungen fest")]
        [InlineData(true, null, Steuertyp.Brutto, null, 0.19, "In einer Nettorechnung")]
        [InlineData(false, null, Steuertyp.Netto, null, 0.19, "In einer Bruttorechnung")]
        [InlineData(true, null, Steuertyp.NettoVSt, true, 0.19, "Da der Kostenträger steuerbar ist")]
        [InlineData(true, null, Steuertyp.Netto, false, 0.19, "Da der Kostenträger nicht steuerbar ist")]
        [InlineData(false, null, Steuertyp.Brutto, false, 0.19, "Der Kostenträger ist nicht steuerbar")]
        [InlineData(false, null, Steuertyp.Brutto, true, 0.19, null)]
        [InlineData(false, Steuertyp.Brutto, Steuertyp.NichtSteuerbar, false, 0.0, null)]
        [InlineData(false, Steuertyp.Brutto, Steuertyp.NichtSteuerbar, null, 0.0, "dieser wurde jedoch nicht angegeben")]
        [InlineData(true, Steuertyp.Netto, Steuertyp.Netto, null, 0.07, "mit dem gleichen Steuersatz")]
        public void AufteilungTaxKeysFitTheInvoiceTheKostenartAndTheKostenträger(bool netto, Steuertyp? kostenartTyp, Steuertyp typ, bool? steuerbar, double satz, string fehler)
        {
            // Attribute arguments cannot be decimal, so the rate arrives as a double and is cast.
            var aufteilung = new Aufteilung
            {
                Rechnung = NeueRechnung(netto),
                Kostenart = NeueKostenart(),
                Steuerschlüssel = Schlüssel(typ, (decimal)satz),
                Kostenträger = steuerbar.HasValue ? Fixtures.Kostenträger(null, steuerbar.Value) : null
            };
            // Without a type, the Kostenart has no key of its own.
            if (kostenartTyp.HasValue)
                aufteilung.Kostenart.Steuerschlüssel = Schlüssel(kostenartTyp.Value, id: 2);

            var messages = Fixtures.Validate(aufteilung).Select(r => r.ErrorMessage);

            // A fragment passes if any message contains it.
            if (fehler == null)
                Assert.Empty(messages);
            else
                Assert.Contains(messages, m => m.Contains(fehler));
        }

        [Fact]
        public void RechnungFieldsAreRequiredInAWorkflowAndPaymentFieldsFollowTheProvider()
        {
            // With no PrüfungId and an empty Aufteilungen list, neither entity is expected to
            // report anything.
            var rechnung = new Rechnung.Rechnung { Sequenznummer = "R-1", Aufteilungen = new List<Aufteilung>() };
            var aufteilung = new Aufteilung { Rechnung = rechnung };
            Assert.Empty(Fixtures.Validate(rechnung));
            Assert.Empty(Fixtures.Validate(aufteilung));

            // Setting PrüfungId makes the workflow fields required. Assert.Equal checks both the
            // set of names and their order.
            rechnung.PrüfungId = 1;
            var members = Fixtures.Validate(rechnung).SelectMany(r => r.MemberNames).ToList();
            Assert.Equal(new[] { "IdentNr", "Name", "Rechnungsnummer", "Rechnungsdatum", "Verantwortlicher", "VerantwortlicherId", "Betrag", "Währung", "IBAN", "Zahlungsfrist", "Aufteilungen" }, members);
            Assert.Contains("Kostenart", Fixtures.Validate(aufteilung).SelectMany(r => r.MemberNames));
            Assert.Contains("Kostenart", Fixtures.Validate(new AufteilungMitBelegen { Rechnung = rechnung, Belege = new List<Person>() }).SelectMany(r => r.MemberNames));
            // The ids and the Kostenstelle are enough to clear the Aufteilung's workflow errors.
            aufteilung.KostenartId = 1;
            aufteilung.Kostenstelle = new Kostenstelle();
            aufteilung.SteuerschlüsselId = 1;
            Assert.Empty(Fixtures.Validate(aufteilung));

            rechnung.IdentNr = 1;
            rechnung.Name = "Lieferant";
            rechnung.Rechnungsnummer = "4711";
            rechnung.Rechnungsdatum = DateTime.Today;
            rechnung.VerantwortlicherId = 1;
            // AbteilungId is set because a Verantwortlicher also requires an Abteilung, as one of
            // the MemberData cases shows.
            rechnung.AbteilungId = 1;
            rechnung.Betrag = 100m;
            rechnung.Währung = "EUR";
            rechnung.IBAN = "DE00";
            rechnung.Zahlungsfrist = 30;
            // The list now holds the Aufteilung made valid above, which fills the required
            // Aufteilungen.
            rechnung.Aufteilungen.Add(aufteilung);
            Assert.Empty(Fixtures.Validate(rechnung));

            // With an external payment provider, exactly two messages mention it. Clearing IBAN
            // and Zahlungsfrist removes both, so those are the two fields involved.
            rechnung.ExternerZahlungsdienstleister = true;
            Assert.Equal(2, Fixtures.Validate(rechnung).Count(r => r.ErrorMessage.Contains("externer Zahlungsdienstleister")));
            (rechnung.IBAN, rechnung.Zahlungsfrist) = (null, null);
            Assert.Empty(Fixtures.Validate(rechnung));
        }

        [Fact]
        public void UmlagenCheckTheLockOfTheirSourceForTheirBasisAndTheBasisOfTheirKey()
        {
            // The Buchungssperre does not block a Plan Umlage; only the Planungssperre set next
            // does.
            var quelle = new Kostenstelle { Buchungssperre = true };
            var umlage = new KStKStUmlage { Name = "U", Umlagenkostenart = NeueKostenart(), Quelle = quelle, BasisType = BasisType.Plan, BasisYear = 2030 };
            Assert.Empty(Fixtures.Validate(umlage));

            quelle.Planungssperre = true;
            Assert.Contains("Quelle", Fixtures.Validate(umlage).SelectMany(r => r.MemberNames));
            quelle.Planungssperre = false;
            umlage.Verteilungsschlüssel = new Kostenstellenschlüssel { BasisType = BasisType.Plan, BasisYear = 2030 };
            Assert.Empty(Fixtures.Validate(umlage));
            // A key with a Forecast basis no longer matches the Umlage's Plan basis.
            umlage.Verteilungsschlüssel.BasisType = BasisType.Forecast;
            Assert.Contains("Verteilungsschlüssel", Fixtures.Validate(umlage).SelectMany(r => r.MemberNames));

            // The source project runs from 2029 to 2031 and covers 2030. The Langzeitprojekt
            // target passes with no dates set.
            var projektUmlage = new ProjektProjektUmlage { Name = "U", BasisYear = 2030, Quelle = NeuesProjekt(2029, 2031), Projekte = new List<Projekt> { new() { Langzeitprojekt = true } } };
            Assert.Empty(Fixtures.Validate(projektUmlage));
        }

        [Fact]
        public void ConditionsMustNameAnExistingPropertyPath()
        {
            // The path is followed from Aufteilung through Kostenart and Steuerschlüssel to Typ.
            Assert.Empty(Fixtures.Validate(new AufteilungCondition { Property = "Kostenart.Steuerschlüssel.Typ", Operator = ConditionOperator.NotEmpty }));
            // "Steuerschlüsel" and "Nachnahme" match no property along the path, so each is
            // reported under Property.
            Assert.Contains("Property", Fixtures.Validate(new AufteilungCondition { Property = "Kostenart.Steuerschlüsel" }).SelectMany(r => r.MemberNames));
            Assert.Contains("Property", Fixtures.Validate(new RechnungCondition { Property = "Verantwortlicher.Nachnahme" }).SelectMany(r => r.MemberNames));
        }
    }
}
