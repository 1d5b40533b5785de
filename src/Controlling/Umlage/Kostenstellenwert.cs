/*
 * One weighted entry of a Kostenstellenschlüssel, targeting a Kostenstelle.
 */
using Telrovik.DataModels.Business;

namespace Telrovik.DataModels.Controlling.Umlage
{
	public class Kostenstellenwert : Schlüsselwert<Kostenstelle>
	{ }
}
