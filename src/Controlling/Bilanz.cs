/*
 * Entity model for a Bilanzposition tree: Bilanzpositionsebene nodes hold BilanzpositionBase
 * children, Bilanzposition leaves are bookable and carry Kostenart assignments, and the shared
 * base holds report flags and computes depth and Deckungsbeitrag. Explicit interface members map
 * the typed Parent and Children onto IBusinessBaseSumme and IBusinessBaseBebuchbar by casting, so
 * assigning a parent of another type throws InvalidCastException. Deckungsbeitrag compares Nummer
 * as a string against thresholds from "99" down to "3": "975" gives 4, "4000" gives 1, and "20" or
 * a null Nummer gives null.
 */
using DelegateDecompiler;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using System.Linq;

namespace Telrovik.DataModels.Controlling.Bilanz
{
    public class Bilanzposition : BilanzpositionBase, IBusinessBaseBebuchbar
    {
        /// <summary>
        /// Wenn true, dann erfolgt die Einzahlung auf der Sollseite des Bilanzkontos.
        /// </summary>
        public bool Soll { get; set; }

        public virtual ICollection<Kostenart> Kostenartzuordnungen { get; set; }
        public virtual ICollection<Kostenart> AlternativeKostenartzuordnungen { get; set; }
        /// <summary>
        /// Union merges both assignment lists without duplicates under Kostenart's equality, treats
        /// a null list as empty, and leaves out entries whose DeletedAt is set.
        /// </summary>
        public IEnumerable<Kostenart> AktiveKostenartzuordnungen => (Kostenartzuordnungen ?? Enumerable.Empty<Kostenart>()).Union(AlternativeKostenartzuordnungen ?? Enumerable.Empty<Kostenart>()).Where(a => !a.DeletedAt.HasValue);
        IBusinessBaseSumme IBusinessBaseBebuchbar.Parent { get => Parent; set => Parent = (Bilanzpositionsebene)value; }
    }

    public class BilanzpositionConfiguration : EntityTypeConfiguration<Bilanzposition>
    {
        /// <summary>
        /// Every Kostenart must reference a Bilanzposition, while AlternativeBilanzposition is
        /// optional; each collection here is the inverse of one of those two navigations.
        /// </summary>
        protected BilanzpositionConfiguration()
        {
            HasMany(o => o.Kostenartzuordnungen).WithRequired(o => o.Bilanzposition);
            HasMany(o => o.AlternativeKostenartzuordnungen).WithOptional(o => o.AlternativeBilanzposition);
        }
    }

    public class Bilanzpositionsebene : BilanzpositionBase, IBusinessBaseSumme
    {
        public virtual ICollection<BilanzpositionBase> Children { get; set; }
        /// <summary>
        /// The getter returns a new list each time, so adding to it does not change Children; the
        /// setter casts each element and throws InvalidCastException for one that is not a
        /// BilanzpositionBase.
        /// </summary>
        ICollection<BusinessBaseObject> IBusinessBaseSumme.Children { get => Children.Cast<BusinessBaseObject>().ToList(); set => Children = value.Cast<BilanzpositionBase>().ToList(); }
        IBusinessBaseSumme IBusinessBaseSumme.Parent { get => Parent; set => Parent = (Bilanzpositionsebene)value; }
    }

    [EntityEventHandler(typeof(BusinessBaseObjectTreeEventHandler<BilanzpositionBase, Bilanzpositionsebene>))]
    [RequiredFunction(RequiredFunctionAttribute.AccessType.Write, 515u)]
    [Attributes.DefaultPermission(CanCreate = true, CanWrite = true)]
    public abstract class BilanzpositionBase : BusinessBaseObject<BilanzpositionBase, Bilanzpositionsebene>
    {
        public bool AnzeigenGuV { get; set; }

        /// <summary>
        /// Gruppe von Kontenklassen mit definierten Prefix
        /// </summary>
        public string Kontengruppe { get; set; }
        /// <summary>
        /// Prefix zur Gruppierung (kann auch bei Konten-Gruppe eingegeben werden)
        /// </summary>
        public string Präfix { get; set; }

        /// <summary>
        /// One more than the AllParents count: with three entries the result is 4.
        /// </summary>
        [Computed]
        public override short Ebene => (short)(1 + AllParents.Count);

        /// <summary>
        /// Gruppe für Ansicht
        /// </summary>
        public Bilanzgruppe Gruppe { get; set; }

        public enum Bilanzgruppe
        {
            Aktiva = 0,
            Passiva = 1,
            GuV = 2,
            Umlage = 3,
        }

        /// <summary>
        /// Deckungsbeitragsebene (null = keine, 1 = Materialkosten, ..., 6 = Umlagekosten) für ProjektDeckungsbeitrag-Reports.
        /// </summary>
        [Computed]
        public int? Deckungsbeitrag => 
            Nummer?.CompareTo("99") >= 0 ? 6 :
            Nummer?.CompareTo("98") >= 0 ? 5 :
            Nummer?.CompareTo("97") >= 0 ? 4 :
            Nummer?.CompareTo("96") >= 0 ? 3 :
            Nummer?.CompareTo("95") >= 0 ? 2 :
            Nummer?.CompareTo("3") >= 0 ? 1 : (int?)null;

        public bool HasFooterSum { get; set; }
        public virtual ICollection<Plankommentar> Kommentare { get; set; }
    }
}
