/*
 * One weighted entry of a Kostenträgerschlüssel, targeting a Kostenträger.
 */
using Telrovik.DataModels.Business;

namespace Telrovik.DataModels.Controlling.Umlage
{
	public class Kostenträgerwert : Schlüsselwert<Kostenträger>
	{ }
}
