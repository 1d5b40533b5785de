/*
 * Decides whether a basis type and year can still be planned: Plan needs a year after the year of
 * the configured system date, and every other type needs exactly that year.
 */
using Telrovik.Utils.Settings;


namespace Telrovik.DataModels.Controlling
{
	public static class ControllingExtensions
	{
		public static bool IsPlannable(BasisType type, short year)
		{
			int jahr = SettingsProvider<Settings>.Default.SystemDate.Year;

			if (type == BasisType.Plan)
				return year > jahr;
			else
				return year == jahr;
		}

		public static bool IsPlannable(BasisType type, int year)
		{
			return IsPlannable(type, (short)year);
		}
	}
}
