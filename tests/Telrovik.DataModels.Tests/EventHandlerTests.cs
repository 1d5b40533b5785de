/*
 * Runs the entity event handlers the way a save would and checks what they change: the parent
 * closure and level in the cost-centre tree, and the past audits of an invoice. The invoice tests
 * use a model context whose connection never opens.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Example;
using Telrovik.DataModels.Rechnung;
using Xunit;

namespace Telrovik.DataModels.Tests
{
    public class EventHandlerTests
    {
        /// <summary>
        /// Ruft die Handler aus den [EntityEventHandler] des Objekts auf, wie der Datenserver beim Speichern.
        /// </summary>
        private static void Save(Minimal entity, DbContext context = null)
        {
            // A new handler instance is created per attribute and save; context may be null for
            // handlers that do not use it.
            foreach (var attribute in entity.GetType().GetCustomAttributes<EntityEventHandlerAttribute>())
                ((IEntityEventHandler)System.Activator.CreateInstance(attribute.EventHandlerType)).OnSave(entity, context);
        }

        private static Geschäftsbereich Bereich(string nummer)
            => new Geschäftsbereich { Nummer = nummer, Name = nummer };

        [Fact]
        public void SavingATreeNodeKeepsTheClosureOfItsParents()
        {
            var wurzel = Bereich("1");
            var bereich = Bereich("11");
            var kostenstelle = new Kostenstelle { Nummer = "111", Name = "Vertrieb" };
            // Parents are saved before their children, so each save can build on the parent's
            // closure.
            Save(wurzel);
            bereich.Parent = wurzel;
            Save(bereich);
            kostenstelle.Parent = bereich;
            Save(kostenstelle);

            // Ancestors are listed nearest first, the root lists all descendants, and the level
            // counts the node itself.
            Assert.Equal(new KostenstelleBase[] { bereich, wurzel }, kostenstelle.AllParents);
            Assert.Equal(new KostenstelleBase[] { bereich, kostenstelle }, wurzel.AllChildren);
            Assert.Equal(3, kostenstelle.Ebene);
        }

        [Fact]
        public void MovingANodeMovesItsSubtreeInTheClosure()
        {
            var links = Bereich("1");
            var rechts = Bereich("2");
            var bereich = Bereich("11");
            var kostenstelle = new Kostenstelle { Nummer = "111", Name = "Vertrieb" };
            bereich.Parent = links;
            Save(bereich);
            kostenstelle.Parent = bereich;
            Save(kostenstelle);

            // Only the moved node is saved again, yet its descendant's ancestors follow it.
            bereich.Parent = rechts;
            Save(bereich);

            Assert.Equal(new KostenstelleBase[] { bereich, rechts }, kostenstelle.AllParents);
            // The old root keeps no descendants.
            Assert.Empty(links.AllChildren);
            Assert.Equal(new KostenstelleBase[] { bereich, kostenstelle }, rechts.AllChildren);
            Assert.Equal(2, bereich.Ebene);
        }

        [Fact]
        public void RestartClearsAndCancelRemovesTheInvoicesPastAudits()
        {
            var erste = new Rechnungsprüfung { Id = 1 };
            var zweite = new Rechnungsprüfung { Id = 2 };
            var rechnung = new Rechnung.Rechnung { Id = 3, PastPrüfungen = new List<Prüfung> { erste, zweite } };
            using var context = Datenserver.CreateContext();
            // Attaching lets the context track the invoice, so the later save, which carries only
            // id 3, can reach it.
            context.Set<Rechnung.Rechnung>().Attach(rechnung);

            // Aufhebung removes just the audit named in the result.
            Save(new Rechnungsprüfungsergebnis { Rechnung = rechnung, Rechnungsprüfung = erste, Result = PrüfungsergebnisResult.Aufhebung });
            Assert.Equal(new[] { zweite }, rechnung.PastPrüfungen);
            // Neustart clears all past audits.
            Save(new Aufteilungsprüfungsergebnis { AufteilungRechnungId = 3, Result = PrüfungsergebnisResult.Neustart }, context);
            Assert.Empty(rechnung.PastPrüfungen);
        }

        [Fact]
        public void ANewInvoiceKeepsItsPastAuditsWithoutAskingTheDatabase()
        {
            var rechnung = new Rechnung.Rechnung { Sequenznummer = "R-1", PrüfungId = 1, PastPrüfungen = new List<Prüfung>() };
            using var context = Datenserver.CreateContext();
            // The Added state marks the invoice as new.
            context.Set<Rechnung.Rechnung>().Add(rechnung);

            Save(rechnung, context);

            Assert.Empty(rechnung.PastPrüfungen);
            // The connection is still closed, which shows that no query ran.
            Assert.Equal(System.Data.ConnectionState.Closed, context.Database.Connection.State);
        }
    }
}
