/*
 * One Verteilung row of a Saisonkurve: an Anteil fraction for a Monat, keyed by its Id together
 * with ParentId.
 */
using Telrovik.DataModels.Attributes;
using Telrovik.Shared;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Telrovik.DataModels.Base;

namespace Telrovik.DataModels.Business
{
    public class SaisonkurveVerteilung : Minimal
    {

        
        public virtual Saisonkurve Parent { get; set; }

        /// <summary>
        /// Second key column after Minimal.Id, and also the foreign key to Parent.
        /// </summary>
        [Key, ForeignKey(nameof(Parent)),Column(Order = 2)]
        public int ParentId { get; set; }

        public Shared.Fraction Anteil { get; set; }


        public int Monat { get; set; }


    }
}
