/*
 * Assigns a fractional share (Anteil) of a Kostenstellenkapazität to an optional Kostenträger
 * and/or Projekt, with an optional comment. The unique index over Kostenstellenverteilung,
 * Kostenträger, Projekt and Kommentar keeps one row per such combination, so the same target can
 * appear twice only with different comments. A second, non-unique index covers just the first
 * three keys for lookups. Validate yields one error for each rule broken: a deleted Kostenträger,
 * a deleted Projekt, or a project that does not cover the base year.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.Shared;

namespace Telrovik.DataModels.Controlling.Kapazitäten
{
    /// <summary>
    /// Kapazitätsverteilungen
    /// </summary>
    public class Kapazitätsverteilung : EntityBase, System.ComponentModel.DataAnnotations.IValidatableObject
    {

        /// <summary>
        /// Kostenstelle
        /// </summary>
        [Index("UniqueVerteilung",  IsUnique = true, Order = 1)]
        [Index("KapazitätsverteilungBaseObjects", Order = 1)]
        public int KostenstellenverteilungId { get; set; }

        /// <summary>
        /// Verteilung
        /// </summary>
        public Kostenstellenkapazität Kostenstellenverteilung { get; set; }


        /// <summary>
        /// Kostenträger
        /// </summary>
        public virtual Kostenträger Kostenträger { get; set; }

        /// <summary>
        /// Kostenträger-Id
        /// </summary>
        [ForeignKey(nameof(Kostenträger))]
        [Index("UniqueVerteilung", IsUnique = true, Order = 2)]
        [Index("KapazitätsverteilungBaseObjects", Order = 2)]
        public int? KostenträgerId { get; set; }


        /// <summary>
        /// Projekt
        /// </summary>
        public virtual Projekt Projekt { get; set; }

        /// <summary>
        /// Projekt-Id
        /// </summary>
        [ForeignKey(nameof(Projekt))]
        [Index("UniqueVerteilung", IsUnique = true, Order = 3)]
        [Index("KapazitätsverteilungBaseObjects", Order = 3)]
        public int? ProjektId { get; set; }


        /// <summary>
        /// Anteil
        /// </summary>
        [Required]
        public Fraction Anteil { get; set; }

        /// <summary>
        /// Kommentar
        /// </summary>
        [Index("UniqueVerteilung", IsUnique = true, Order = 4)]
        [MaxLength(280)]
        public string Kommentar { get; set; }

        
        /// <inheritdoc/>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // A Kostenträger that is null or not loaded is skipped by the null-conditional access;
            // a non-null DeletedAt marks it as deleted.
            if (Kostenträger?.DeletedAt != null)
            {
                // The Kostenträger is put into the message through its string form, and the error
                // is bound to the Kostenträger member.
                yield return new ValidationResult(
                    string.Format("Der Kostenträger {0} ist gelöscht und kann daher nicht verwendet werden.", Kostenträger),
                    new string[] { nameof(Kostenträger) });
            }

            // This uses the same deletion rule as for the Kostenträger, applied to the Projekt
            // navigation property.
            if (Projekt?.DeletedAt != null)
            {
                yield return new ValidationResult(
                    string.Format("Das Projekt {0} ist gelöscht und kann daher nicht verwendet werden.", Projekt),
                    new string[] { nameof(Projekt) });
            }

            // Long-term projects are exempt. For any other project, BasisYear must lie between the
            // start and end years. Example: a project running 2021–2023 with BasisYear 2024 fails,
            // because 2023 < 2024. A missing start or end date makes that comparison false, so an
            // open bound passes. Kostenstellenverteilung must be set whenever a Projekt is set,
            // because its BasisYear is read here.
            if (Projekt != null && !Projekt.Langzeitprojekt && (Projekt.Projektbeginn?.Year > Kostenstellenverteilung.BasisYear || Projekt.Projektende?.Year < Kostenstellenverteilung.BasisYear))
            {
                // The error names the base year and is bound to the Projekt member, even when a
                // date bound caused it.
                yield return new ValidationResult(
                    string.Format("Das angegebene Projekt kann für das Jahr {0} nicht beplant werden, da sie außerhalb des Projektzeitraums liegt.", Kostenstellenverteilung.BasisYear),
                    new string[] { nameof(Projekt) });
            }
        }
    }
}
