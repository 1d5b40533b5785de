/*
 * A Condition that links a Prüfung and a Person through navigation properties and their foreign
 * keys, and carries an Inverse flag.
 */
using System.ComponentModel.DataAnnotations;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Rechnung
{
    public class AuditCondition : Condition
    {
        public virtual Prüfung Prüfung { get; set; }

        public int PrüfungId { get; set; }

        public virtual Person Person { get; set; }

        public int PersonId { get; set; }

        public bool Inverse { get; set; }
    }
}
