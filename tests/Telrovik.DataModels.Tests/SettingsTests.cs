/*
 * Checks which basis types and years ControllingExtensions.IsPlannable accepts once the settings
 * put the system date in December 2026.
 */
using System;
using Telrovik.DataModels.Controlling;
using Xunit;

namespace Telrovik.DataModels.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void PlanIsPlannableAfterTheSystemYearAndEveryOtherBasisInIt()
        {
            Fixtures.WithSettings(s => s.SystemDate = new DateTime(2026, 12, 10), () =>
            {
                // A Plan year must lie after the system year 2026, so 2027 passes and 2026 fails.
                // Forecast passes in the current year, and Ist fails even in a later year.
                Assert.True(ControllingExtensions.IsPlannable(BasisType.Plan, 2027));
                Assert.False(ControllingExtensions.IsPlannable(BasisType.Plan, (short)2026));
                Assert.True(ControllingExtensions.IsPlannable(BasisType.Forecast, 2026));
                Assert.False(ControllingExtensions.IsPlannable(BasisType.Ist, 2027));
            });
        }
    }
}
