/*
 * Checks values that entities derive or store by themselves, without a database: binary
 * serialization of history and archive values, the password hash, fractions and share validation,
 * display text and sort order, equality rules, and values rolled up from children, parents and
 * members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security;
using Telrovik.DataModels.Attachment;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Bilanz;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Controlling.Kapazitäten;
using Telrovik.DataModels.Historization;
using Telrovik.DataModels.Rechnung;
using Telrovik.DataModels.Staff;
using Telrovik.Shared;
using Xunit;

namespace Telrovik.DataModels.Tests
{
    public class EntityValueTests
    {
        [Fact]
        public void HistoryAndArchiveValuesSurviveTheBinaryRoundTrip()
        {
            var name = new HistoryRecordValue { PropertyName = "Name", Value = new HistoryRecordValue.ListItem { Id = 4, TextualRepresentation = "Vertrieb" } };
            var record = new HistoryRecord { Values = new List<HistoryRecordValue> { name, new HistoryRecordValue { PropertyName = "Betrag", Value = 12.5m } } };
            var rechnung = new Rechnung.Rechnung { ArchiveData = new Tag { Name = "Eilig" } };

            // A second value built only from the serialized bytes restores the list item, whose
            // ToString is its text.
            Assert.Equal("Vertrieb", new HistoryRecordValue { ValueSerialized = name.ValueSerialized }.Value.ToString());
            // The record's indexer looks values up by property name.
            Assert.Equal(12.5m, record["Betrag"]);
            // A missing name gives false from TryGetValue and null from the indexer, not an
            // exception.
            Assert.False(record.TryGetValue("Text", out _));
            Assert.Null(record["Text"]);
            // Deserialize reads the stored bytes back; because Tags compare by name, the
            // comparison passes.
            Assert.Equal(new Tag { Name = "Eilig" }, Rechnung.Rechnung.Deserialize(rechnung.ArchiveDataSerialized));
            // Setting null clears the serialized form instead of storing a serialized null.
            rechnung.ArchiveData = null;
            Assert.Null(rechnung.ArchiveDataSerialized);
            Assert.Null(rechnung.ArchiveData);
            // The setter accepts a type the serializer rejects; the SerializationException appears
            // only when the value is read back.
            rechnung.ArchiveData = new Version(1, 0);
            Assert.Throws<SerializationException>(() => rechnung.ArchiveData);
            Assert.Throws<SerializationException>(() => new HistoryRecordValue { Value = new Version(1, 0) }.Value);
        }

        [Fact]
        public void PasswordIsStoredAsTheMd5HashOfItsUtf16Characters()
        {
            var password = new SecureString();
            foreach (var c in "geheim")
                password.AppendChar(c);
            var login = new LoginAndPasswordInformation { Username = "erika", Password = password };

            // Sixteen bytes, the length of an MD5 digest, computed over the UTF-16 characters of
            // the password.
            Assert.Equal(new byte[] { 0x32, 0x97, 0x17, 0xC2, 0x37, 0xFB, 0x09, 0xB3, 0x09, 0x31, 0x88, 0x18, 0x59, 0x5A, 0x93, 0xA6 }, login.PasswordHash);
            login.Password = null;
            Assert.Null(login.PasswordHash);
        }

        [Fact]
        public void FractionsAreShortenedAndSummedAsShares()
        {
            // The whole share 1 is split into 2/3 and 1/4, together 11/12, which is below the
            // limit.
            var kapazität = new Kostenstellenkapazität
            {
                Anteil = new Fraction { Numerator = 1, Divisor = 1 },
                Verteilungen = new List<Kapazitätsverteilung>
                {
                    new() { Anteil = new Fraction { Numerator = 2, Divisor = 3 } },
                    new() { Anteil = new Fraction { Numerator = 1, Divisor = 4 } }
                }
            };

            // 6/8 is reduced by the common divisor 2 to 3/4.
            Assert.Equal((3, 4), Saisonkurve.ShortenFraction(6, 8));
            // A decimal is turned into a fraction: 0.375 becomes 3/8.
            Assert.Equal((3, 8), Saisonkurve.ShortenFraction(0.375m));
            // A repeating decimal is cut to nine places over 10^9, so 1/3 does not come back.
            Assert.Equal((333333333, 1000000000), Saisonkurve.ShortenFraction(1m / 3));
            Assert.Equal(0.375m, (decimal)new Fraction { Numerator = 3, Divisor = 8 });
            Assert.Empty(Fixtures.Validate(kapazität));
            // Another 1/6 makes 13/12, over 100%, and Validate reports it under Verteilungen.
            kapazität.Verteilungen.Add(new Kapazitätsverteilung { Anteil = new Fraction { Numerator = 1, Divisor = 6 } });
            Assert.Contains(nameof(Kostenstellenkapazität.Verteilungen), Fixtures.Validate(kapazität).SelectMany(r => r.MemberNames));
        }

        [Fact]
        public void PersonsAndObjectsAreNamedAndOrdered()
        {
            var personen = new List<Person>
            {
                new() { Vorname = "Karl", Nachname = "Weber" },
                new() { Titel = "Dr.", Vorname = "Erika", Nachname = "Mustermann" },
                new() { Vorname = "Anna", Nachname = "Weber" }
            };

            // Sorting goes by last name, then first name; the title does not affect the order.
            personen.Sort();

            // ToString puts an optional title before the first and last name.
            Assert.Equal(new[] { "Dr. Erika Mustermann", "Anna Weber", "Karl Weber" }, personen.Select(p => p.ToString()));
            Assert.Equal("1000 Vertrieb", new Kostenstelle { Nummer = "1000", Name = "Vertrieb" }.ToString());
            // A non-taxable key shows only its name; a Netto key ends with the name and the key
            // number in parentheses.
            Assert.Equal("frei", new Steuerschlüssel { Name = "frei", Typ = Steuertyp.NichtSteuerbar }.ToString());
            Assert.EndsWith("Vorsteuer (9)", new Steuerschlüssel { Name = "Vorsteuer", Schlüssel = 9, Steuersatz = 0.19m, Typ = Steuertyp.Netto }.ToString());
        }

        [Fact]
        public void TagsAreEqualByNameAndTasksByTheirContent()
        {
            // One shared status list, so the tasks below differ only in their description.
            var status = new List<TaskStatusListItem>();
            Task Aufgabe(string beschreibung) => new Task { Id = 1, VerantwortlicherId = 2, StatusList = status, Beschreibung = beschreibung };

            // Tags compare by name; the differing ids do not matter.
            Assert.True(new Tag { Id = 1, Name = "Eilig" } == new Tag { Id = 2, Name = "Eilig" });
            Assert.True(new Tag { Name = "Eilig" } != new Tag { Name = "Später" });
            Assert.Equal(Aufgabe("Prüfen"), Aufgabe("Prüfen"));
            Assert.NotEqual(Aufgabe("Prüfen"), Aufgabe("Zahlen"));
            // Another empty status list still counts as equal content, but a missing list does
            // not.
            Assert.Equal(Aufgabe("Prüfen"), new Task { Id = 1, VerantwortlicherId = 2, StatusList = new List<TaskStatusListItem>(), Beschreibung = "Prüfen" });
            Assert.NotEqual(Aufgabe("Prüfen"), new Task { Id = 1, VerantwortlicherId = 2, Beschreibung = "Prüfen" });
            // Two unsaved cost centres with the default id differ; the same set id makes them
            // equal.
            Assert.NotEqual(new Kostenstelle(), new Kostenstelle());
            Assert.Equal(new Kostenstelle { Id = 3 }, new Kostenstelle { Id = 3 });
        }

        [Fact]
        public void DerivedValuesOfPositionsClustersAndGroups()
        {
            var cluster = new Cluster
            {
                AllChildren = new List<ProjektBase>
                {
                    new Projekt { Projektbeginn = new DateTime(2025, 3, 1), Projektende = new DateTime(2026, 6, 30) },
                    new Projekt { Projektbeginn = new DateTime(2024, 1, 1), Projektende = new DateTime(2025, 12, 31) }
                }
            };
            var erika = new Person { Vorname = "Erika", Nachname = "Mustermann" };
            var karl = new Person { Vorname = "Karl", Nachname = "Weber", DeletedAt = DateTime.Today };
            var anna = new Person { Vorname = "Anna", Nachname = "Weber" };
            var leitung = new Group { Name = "Leitung", AllParents = new List<Group>() };
            var team = new Group { Name = "Team", Persons = new List<Person> { anna, karl }, AllParents = new List<Group> { leitung } };
            leitung.Persons = new List<Person> { erika, karl, anna };
            leitung.AllChildren = new List<Group> { team };
            anna.Groups = new List<Group> { team };

            // Each number yields the asserted level; the last number yields null.
            Assert.Equal(new int?[] { 6, 3, 1, null }, new[] { "9900", "9610", "4000", "2000" }.Select(n => new Bilanzposition { Nummer = n }.Deckungsbeitrag));
            // A cluster spans from the earliest child begin to the latest child end, even when
            // these come from different children.
            Assert.Equal((new DateTime(2024, 1, 1), new DateTime(2026, 6, 30)), (cluster.Projektbeginn.Value, cluster.Projektende.Value));
            // The deleted member is left out and the order of Persons is kept.
            Assert.Equal(new[] { erika, anna }, leitung.ActualPersons);
            // A person's own groups come first, then their parents.
            Assert.Equal(new[] { team, leitung }, anna.ActualGroups);

            var neu = new Group { Name = "Neu" };
            leitung.AllChildren.Add(neu);
            anna.Groups.Add(neu);
            // The new group has no members, so the group's persons stay the same.
            Assert.Equal(new[] { erika, anna }, leitung.ActualPersons);
            // The new direct group follows the existing one and comes before the parents; its
            // unset parent list causes no error.
            Assert.Equal(new[] { team, neu, leitung }, anna.ActualGroups);
        }
    }
}
