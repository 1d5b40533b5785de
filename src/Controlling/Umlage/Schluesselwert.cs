/*
 * Generic weighted entry of a distribution key: a decimal Wert with an optional remark, pointing
 * through ZielId at one bookable business object of type T.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Telrovik.DataModels.Attributes;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;

namespace Telrovik.DataModels.Controlling.Umlage
{
	public abstract class Schlüsselwert<T> : Minimal where T : BusinessBaseObject, IBusinessBaseBebuchbar
	{
		public string Bemerkung { get; set; }

		[DecimalPrecision(18, 4)]
		public decimal Wert { get; set; }

		public virtual T Ziel { get; set; }
		public int ZielId { get; set; }
	}
}
