/*
 * Tests Planungsbuchung.CreateFrom, which builds a booking of another type from an existing one.
 * It shares Kostenstelle and Kostenart by reference and copies period, text and priority. Article
 * bookings also carry article, quantity and unit price, and copying between article and plain
 * bookings throws InvalidCastException.
 */
using System;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Xunit;

namespace Telrovik.DataModels.Tests
{
    public class PlanungsbuchungTests
    {
        [Fact]
        public void CreateFromCopiesABookingWithItsArticle()
        {
            var plan = Fixtures.Buchung<Artikelplanbuchung>(Fixtures.Person(1), 2030);
            (plan.Artikel, plan.ArtikelId, plan.Menge, plan.Einzelpreis, plan.Priorität) = (new Artikel { Id = 5 }, 5, 3, 2.5m, 2);

            var forecast = Planungsbuchung.CreateFrom<Artikelforecastbuchung>(plan);

            Assert.Same(plan.Kostenstelle, forecast.Kostenstelle);
            Assert.Same(plan.Kostenart, forecast.Kostenart);
            Assert.Equal((plan.Periode, plan.Text, plan.Priorität), (forecast.Periode, forecast.Text, forecast.Priorität));
            Assert.Equal((plan.Artikel, 5, 3, 2.5m), (forecast.Artikel, forecast.ArtikelId, forecast.Menge, forecast.Einzelpreis));
            // Betrag equals Menge times Einzelpreis: 3 × 2.5 = 7.5.
            Assert.Equal(7.5m, forecast.Betrag);
        }

        [Fact]
        public void CreateFromRefusesToCopyBetweenArticleAndPlainBookings()
        {
            var plan = Fixtures.Buchung<Planbuchung>(Fixtures.Person(1), 2030);
            var artikelplan = Fixtures.Buchung<Artikelplanbuchung>(Fixtures.Person(1), 2030);

            Assert.Throws<InvalidCastException>(() => Planungsbuchung.CreateFrom<Artikelforecastbuchung>(plan));
            Assert.Throws<InvalidCastException>(() => Planungsbuchung.CreateFrom<Forecastbuchung>(artikelplan));
            // Copying a plain booking to another plain type keeps Betrag.
            Assert.Equal(plan.Betrag, Planungsbuchung.CreateFrom<Forecastbuchung>(plan).Betrag);
        }
    }
}
