/*
 * Models the share of a person's capacity given to one cost centre per basis type, year and
 * optional quarter, and decides who may change it. Add and Remove create the Verteilungen list on
 * demand, and Validate checks quarter use, summed shares and a deleted cost centre. The permission
 * handler lets everyone create and read. IsWritable first checks the system date from the shared
 * settings, then the person's functions and whether the cost centre or department is writable.
 */
using DelegateDecompiler;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using Telrovik.Shared;
using Telrovik.Utils.Settings;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Telrovik.DataModels.Controlling.Common;
using System.Data.Entity.ModelConfiguration;
using System.Data.Entity;

namespace Telrovik.DataModels.Controlling.Kapazitäten
{
    /// <summary>
    /// Konfiguration für eine Kapazitätsverteilung
    /// </summary>
    internal class KapazitätsverteilungConfiguration : EntityTypeConfiguration<Kapazitätsverteilung>
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="KapazitätsverteilungConfiguration"/> class.
        /// </summary>
        public KapazitätsverteilungConfiguration()
        {
                // Required means a Kapazitätsverteilung cannot be saved without its owner; pairing
                // it with Verteilungen makes both navigations one relationship.
                this.HasRequired(e => e.Kostenstellenverteilung).WithMany(e=>e.Verteilungen);
        }
    }



    /// <summary>
    /// Kostenstellenkapazität auf eine Person
    /// </summary>
    [PermissionHandler(typeof(KostenstellenkapazitätPermissionHandler))]
    public class Kostenstellenkapazität : EntityBase, System.ComponentModel.DataAnnotations.IValidatableObject
    {

        /// <summary>
        /// Id der Person
        /// </summary>
        [ForeignKey(nameof(Person))]
        [Index("Uniq_Person_KSt_Basis", 1, IsUnique = true)]
        public int PersonId { get; set; }

        /// <summary>
        /// Person
        /// </summary>
        public virtual Person Person { get; set; }


        /// <summary>
        /// Id der Kostenstelle
        /// </summary>
        [ForeignKey(nameof(Kostenstelle))]
        [Index("Uniq_Person_KSt_Basis", 2, IsUnique = true)]
        public int KostenstelleId { get; set; }

        /// <summary>
        /// Kostenstelle
        /// </summary>
        public virtual Kostenstelle Kostenstelle { get; set; }


        /// <summary>
        /// <see cref="BasisType"/>
        /// </summary>
        [Index("Uniq_Person_KSt_Basis", 3, IsUnique = true)]
        public BasisType BasisType { get; set; }

        /// <summary>
        /// <see cref="BasisYear"/>
        /// </summary>
        [Index("Uniq_Person_KSt_Basis", 4, IsUnique = true)]
        public short BasisYear { get; set; }

        /// <summary>
        /// Verteilung
        /// </summary>
        public virtual ICollection<Kapazitätsverteilung> Verteilungen { get; set; }


        /// <summary>
        /// Quartal
        /// </summary>
        [Index("Uniq_Person_KSt_Basis", 5, IsUnique = true)]
        [Range(1, 4)]
        public byte? Quartal { get; set; }


        /// <summary>
        /// Fügt der Verteilung eine neue Kapazitätsverteilung hinzu.
        /// </summary>
        /// <param name="kapazitätsverteilung">Die hinzuzufügende Kapazitätsverteilung.</param>
        public void Add(Kapazitätsverteilung kapazitätsverteilung)
        {
            // A new entity has Verteilungen null until it is loaded or set, so the list is created
            // first.
            CreateVerteilungen();
            Verteilungen.Add(kapazitätsverteilung);
        }

        /// <summary>
        /// Remove a Kapazitätsverteilung from the Verteilungen collection
        /// </summary>
        /// <param name="kapazitätsverteilung">Kapazitätsverteilung to remove</param>
        /// <returns>True when the Kapazitätsverteilung was succesfull removed, otherwise false</returns>
        public bool Remove(Kapazitätsverteilung kapazitätsverteilung)
        {
            // On a fresh entity this returns false instead of throwing, and leaves an empty list
            // behind.
            CreateVerteilungen();
            return Verteilungen.Remove(kapazitätsverteilung);
        }

        private void CreateVerteilungen()
        {
            // An existing collection, such as one set by the caller, is kept.
            if (Verteilungen == null)
                Verteilungen = new List<Kapazitätsverteilung>();
        }

        /// <summary>
        /// Gets the number of elements in the <see cref="Verteilungen"/> collection.
        /// </summary>
        /// <returns>The number of elements in the <see cref="Verteilungen"/> collection.</returns>
        public int Count
        {
            // Reads without creating the list: null counts as 0.
            get => Verteilungen?.Count ?? 0;
        }

        /// <summary>
        /// Aufteilung auf die Kostenstelle
        /// </summary>
        [Required]
        public Fraction Anteil { get; set; }


        /// <inheritdoc/>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // A quarter with Plan or any other non-Ist basis is reported as an error on Quartal.
            if (Quartal.HasValue && BasisType != BasisType.Ist)
            {
                yield return new ValidationResult("Das Quartal darf nur für Kapazitäten auf Ist-Basis angegeben werden.", new[] { nameof(Quartal) });
            }

            // Shares are summed through Fraction's decimal conversion: 2/3 + 1/4 = 0.9166… passes,
            // and adding 1/6 gives 1.0833… and fails; exactly 1 passes. A zero Divisor throws.
            if (Verteilungen != null && Verteilungen.Sum(v => v.Anteil) > 1)
            {
                yield return new ValidationResult(
                    string.Format("Es sind mehr als 100% auf die Kostenstelle {0} verteilt.", Kostenstelle),
                    new string[] { nameof(Verteilungen) });
            }

            // A null, unloaded Kostenstelle passes this check; only a set DeletedAt fails it.
            if (Kostenstelle?.DeletedAt != null)
            {
                yield return new ValidationResult(
                    string.Format("Die Kostenstelle {0} ist gelöscht und kann daher nicht verwendet werden.", Kostenstelle),
                    new string[] { nameof(Kostenstelle) });
            }
        }
    }


    /// <summary>
    /// Created through the PermissionHandler attribute with Activator, so it needs a parameterless
    /// constructor.
    /// </summary>
    internal class KostenstellenkapazitätPermissionHandler : IEntityPermissionHandler<Kostenstellenkapazität>
    {

        /// <summary>
        /// Creating is open to every person; limits apply only to writing.
        /// </summary>
        public bool CanCreate(Person person)
        {
            return true;
        }

        public System.Linq.Expressions.Expression<Func<Kostenstellenkapazität, bool>> GetPredicate(Person person)
        {
            // Reads are not filtered: every row matches.
            return k => true;
        }

        public System.Linq.Expressions.Expression<Func<Kostenstellenkapazität, bool>> GetRequiredPredicate(Person person)
        {
            // The required predicate admits every row as well.
            return k => true;
        }

        public bool IsWritable(Kostenstellenkapazität entity, Person person)
        {
            // The year comes from the shared settings, not the clock, so tests can move it.
            var systemYear = SettingsProvider<Settings>.Default.SystemDate.Year;
            if (entity.BasisType == BasisType.Plan)
            {
                // With system year Y, a plan for Y or earlier is locked and a plan for Y+1 is
                // writable.
                if (entity.BasisYear <= systemYear)
                {
                    // Vergangenheit kann nicht angefasst werden
                    return false;
                }
            }


            if (entity.BasisType != BasisType.Plan)
            {
                // Ist and every other non-Plan basis is writable only in the system year.
                if (entity.BasisYear != systemYear)
                {
                    // Kann nur das laufende Jahr anfassen
                    return false;
                }
            }


            // The quarter lock applies only to Ist rows that have a quarter, and only when the
            // setting is on.
            if (entity.BasisType == BasisType.Ist && entity.Quartal.HasValue && SettingsProvider<Settings>.Default.PersonalkapazitätenIstQuartal)
            {
                var systemMonth = SettingsProvider<Settings>.Default.SystemDate.Month;
                // Quarter q spans months 3q-2 to 3q: for Quartal 2, months 4 to 6 pass, while 3
                // and 7 are locked.
                if (systemMonth <= ((entity.Quartal.Value - 1) * 3)
                    || systemMonth > (entity.Quartal * 3))
                {
                    // Quartals-Sperre beachten.
                    return false;
                }
            }

            // A person with Personalverwaltung skips the remaining checks, but only after the year
            // rules have passed.
            if (!person.SatisfiesFunction(Functions.Personalverwaltung))
            {
                // A person's own rows pass with the Kapazitäten function; entity.Person must be
                // set, since its Id is read.
                if (entity.Person.Id != person.Id  || !person.SatisfiesFunction(Functions.ControllingFunctions.Kapazitäten))
                {
                    // A missing Kostenstelle counts as not writable and falls through to the
                    // department.
                    if (!entity.Kostenstelle?.IsWritable(person) ?? true)
                    {
                        // The department is the last check; if there is none, writing is refused.
                        return entity.Person.Abteilung?.IsWritable(person) ?? false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Non-generic entry point; an object of another type throws InvalidCastException.
        /// </summary>
        public bool IsWritable(object entity, Person person) => IsWritable((Kostenstellenkapazität)entity, person);
    }
}
