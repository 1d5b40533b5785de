/*
 * Entity model for the Finanzposition tree, built like the Bilanzposition tree:
 * Finanzpositionsebene nodes hold FinanzpositionBase children and Finanzposition leaves are
 * bookable. A leaf links to Kostenart through Finanzpositionszuordnung rows, each carrying a
 * Vorzeichenumkehr flag and a choice of Soll, Haben or Saldo. FinanzpositionBase adds a required
 * Vorzeichen, a depth and a SystemType that decides whether the position may be relocated.
 */
using DelegateDecompiler;
using Telrovik.DataModels.Attributes;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace Telrovik.DataModels.Controlling.Bilanz
{
    public class Finanzposition : FinanzpositionBase, IBusinessBaseBebuchbar
    {
        /// <summary>
        /// Only a Finanzpositionsebene or null can be assigned through the interface; other types
        /// throw InvalidCastException.
        /// </summary>
        IBusinessBaseSumme IBusinessBaseBebuchbar.Parent { get => Parent; set => Parent = (Finanzpositionsebene)value; }
        public virtual ICollection<Finanzpositionszuordnung> Kostenartzuordnungen { get; set; }
    }

    public class Finanzpositionsebene : FinanzpositionBase, IBusinessBaseSumme
    {
        public virtual ICollection<FinanzpositionBase> Children { get; set; }
        /// <summary>
        /// As with Bilanzpositionsebene, the getter hands out a new list and the setter throws for
        /// elements that are not FinanzpositionBase.
        /// </summary>
        ICollection<BusinessBaseObject> IBusinessBaseSumme.Children { get => Children.Cast<BusinessBaseObject>().ToList(); set => Children = value.Cast<FinanzpositionBase>().ToList(); }
        IBusinessBaseSumme IBusinessBaseSumme.Parent { get => Parent; set => Parent = (Finanzpositionsebene)value; }
    }

    public class Finanzpositionszuordnung : Minimal
    {
        /// <summary>
        /// Both ids are key columns, and the unique index FPosZ_Finanzposition_KArt, ordered
        /// FinanzpositionId then KostenartId, lets a Kostenart be assigned at most once per
        /// Finanzposition.
        /// </summary>
        [Key, Column(Order = 2)]
        [ForeignKey("Kostenart"), Index("FPosZ_Finanzposition_KArt", 2, IsUnique = true)]
        public int KostenartId { get; set; }
        public virtual Kostenart Kostenart { get; set; }

        [Key, Column(Order = 3)]
        [ForeignKey("Finanzposition"), Index("FPosZ_Finanzposition_KArt", 1, IsUnique = true)]
        public int FinanzpositionId { get; set; }
        public virtual Finanzposition Finanzposition { get; set; }

        public bool Vorzeichenumkehr { get; set; }


        public ZuordnungInhalt Inhalt { get; set; }
        public enum ZuordnungInhalt
        {
            Soll = 0,
            Haben = 1,
            Saldo = 2,
        }
    }

    [EntityEventHandler(typeof(BusinessBaseObjectTreeEventHandler<FinanzpositionBase, Finanzpositionsebene>))]
    [RequiredFunction(RequiredFunctionAttribute.AccessType.Write, 515u)]
    [DefaultPermission(CanCreate = true, CanWrite = true)]
    public abstract class FinanzpositionBase : BusinessBaseObject<FinanzpositionBase, Finanzpositionsebene>, ICanRelocate
    {
        /// <summary>
        /// Wenn true, dann im Report Finanzrechnung anzeigen
        /// Bei Standard Einträgen nicht ändern!
        /// </summary>
        public bool AnzeigenFinanzrechnung { get; set; }
        /// <summary>
        /// Prefix zur Gruppierung (kann auch bei Konten-Gruppe eingegeben werden)
        /// </summary>
        public string Präfix { get; set; }
        /// <summary>
        /// definiert die Art des Wertes
        /// </summary>
        [Required]
        public Vorzeichen Vorzeichen { get; set; }

        /// <summary>
        /// One more than the AllParents count, so a position with no parents is 1.
        /// </summary>
        [Computed]
        public override short Ebene => (short)(1 + AllParents.Count);

        /// <summary>
        /// Gruppe von Kontenklassen mit definierten Prefix
        /// </summary>
        public string Kontengruppe { get; set; }

        public bool HasFooterSum { get; set; }

        public Type SystemType { get; set; }

        /// <summary>
        /// Any SystemType other than None, such as Jahresergebnis or Endbestand, makes the position
        /// non-relocatable.
        /// </summary>
        [Computed]
        public bool CanRelocate => SystemType == Type.None;

        public enum Type
        {
            None = 0,
            Jahresergebnis = 1,
            Veränderungen = 2,
            Anfangsbestand = 3,
            Endbestand = 4,
        }
    }
}
