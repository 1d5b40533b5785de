using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Historization;
using Telrovik.DataModels.Staff;
using Telrovik.Shared;
using System;
using System.Data.Entity.ModelConfiguration;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace Telrovik.DataModels.Rechnung
{
	/// <summary>
	/// A split of an invoice. RechnungId is a key column at order 2, so the key is composite and
	/// Aufteilungsprüfungsergebnis points at it through two columns.
	/// </summary>
	public class Aufteilung : Minimal, IValidatableObject, IHasTags, IKeepsHistory, IHasKostenart, IHasKostenstelle, IHasKostenträger, IHasProjekt
    {
        /// <summary>
        ///     	Buchungstext der Aufteilung
        /// </summary>       
        [MaxLength(80)]
        public string Buchungstext { get; set; }

        /// <summary>
        ///     	Betrag der Aufteilung
        /// </summary>       
        [Required]
        public decimal Betrag { get; set; }

        /// <summary>
        ///     	Internes Textfeld, um zusätzliche Informationen zur Aufteilung zu hinterlegen.
        /// </summary>       
        public string Notiz { get; set; }

        /// <summary>
        ///     	Id der Rechnung
        /// </summary>
        [Key]                
        [Column(Order = 2)]
        [ForeignKey("Rechnung")]
        public int RechnungId { get; set; }
        public virtual Rechnung Rechnung { get; set; }

        /// <summary>
        ///     	Fremdschlüssel der Kostenart
        /// </summary>		
        [RequiredForWorkflow("Kostenart")]
        public int? KostenartId { get; set; }
        /// <summary>
        ///     	Navigation zur Kostenart
        /// </summary>
        [RequiredForWorkflow("Kostenart")]
        public virtual Kostenart Kostenart { get; set; }

        /// <summary>
        ///     Fremdschlüssel der Kostenstelle  
        /// </summary>		
        [RequiredForWorkflow("Kostenstelle")]
        public int? KostenstelleId { get; set; }
        /// <summary>
        ///     Navigation zur Kostenstelle        
        /// </summary>
        [RequiredForWorkflow("Kostenstelle")]
        public virtual Kostenstelle Kostenstelle { get; set; }

        /// <summary>
        /// Fremdschlüssel Kostenträger 
        /// </summary>
        public int? KostenträgerId { get; set; }
        /// <summary>
        ///     Navigation zum Kostenträger        
        /// </summary>
        public virtual Kostenträger Kostenträger { get; set; }

        /// <summary>
        ///     Fremdschlüssel des Projekts        
        /// </summary>
        public int? ProjektId { get; set; }
        /// <summary>
        ///     Navigation zum Projekt        
        /// </summary>
        public virtual Projekt Projekt { get; set; }

        /// <summary>
        ///     Fremdschlüssel des Steuerschlüssels
        /// </summary>		
        [RequiredForWorkflow("Steuerschlüssel")]
        public int? SteuerschlüsselId { get; set; }
        /// <summary>
        /// Navigation zum Steuerschlüssel
        /// </summary>
        [RequiredForWorkflow("Steuerschlüssel")]
        public virtual Steuerschlüssel Steuerschlüssel { get; set; }

        /// <summary>
        ///     	Fremdschlüssel des verantwortlichen Mitarbeiters
        /// </summary>   
        public int? VerantwortlicherId { get; set; }
        /// <summary>
        ///     Navigation zum verantwortlichen Mitarbeiter
        /// </summary>
        public virtual Person Verantwortlicher { get; set; }

        /// <summary>
        ///     Fremdschlüssel der Istbuchung
        /// </summary>		
        public int? IstbuchungId { get; set; }
        /// <summary>
        /// Navigation zur Istbuchung
        /// </summary>
        public virtual Istbuchung Istbuchung { get; set; }

        /// <summary>
        /// Many-to-many with no inverse on Tag. Validate rejects any tag whose Scope lacks the
        /// Aufteilung flag.
        /// </summary>
        public virtual HashSet<Tag> Tags { get; set; }

        /// <summary>
        /// Each result requires this split. Deletes do not cascade to results, so results must be
        /// removed before their split.
        /// </summary>
        public virtual ICollection<Aufteilungsprüfungsergebnis> Ergebnisse { get; set; }

        
    #region IKeepsHistory        

        /// <summary>
        /// Once set, Validate returns no results for this split.
        /// </summary>
        public bool IsDeleted { get; set; }

        public int? EntityHistoryId { get; set; }

        public virtual EntityHistory EntityHistory { get; set; }
        #endregion IKeepsHistory

        #region UI-Felder
        public DateTime? WeitergabeDatum { get; set; }

        public string WeitergabeKommentar { get; set; }
        #endregion

        #region Validation
        /// <summary>
        /// Order matters here. Every yield break in the tax-key part ends validation, so later
        /// checks, including the final match against the Kostenart key, are skipped. Rechnung is
        /// dereferenced whenever a tax key is set on the Kostenart or here, so it must be loaded
        /// then.
        /// </summary>
        public IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> Validate(ValidationContext validationContext)
        {
            if (this.IsDeleted)
                yield break;

            if (this.Tags != null)
            {
                // Scope is a flag set, and the Aufteilung bit must be present. A scope holding
                // Aufteilung plus other bits passes.
                foreach (Tag tag in this.Tags.Where(t => (t.Scope & RechnungScope.Aufteilung) != RechnungScope.Aufteilung))
                {
                    yield return new System.ComponentModel.DataAnnotations.ValidationResult(string.Format("Der Tag {0} darf nicht für Aufteilungen verwendet werden.", tag), new[] { "Tags" });
                }
            }

            // CostCenter and cost carrier
            if (Kostenträger != null && Kostenträger.Buchungssperre)
                yield return new System.ComponentModel.DataAnnotations.ValidationResult(string.Format("Der Kostenträger {0} ist für Buchungen gesperrt.", Kostenträger), new[] { "Kostenträger" });

            // KostenartId
            if (Kostenart != null)
            {
                // Any value other than Aktiv is rejected, not just one specific inactive value.
                if (Kostenart.Rechnungseingang != RechnungType.Aktiv)
                    yield return new System.ComponentModel.DataAnnotations.ValidationResult(string.Format("Die Kostenart {0} ist nicht für den Rechnungseingang aktiv.", Kostenart), new[] { "Kostenart" });

                // Incident 58485 - Artikelplanung
                if (Kostenart.Artikelplanung)
                    yield return new System.ComponentModel.DataAnnotations.ValidationResult(string.Format("Die Kostenart {0} wird über Artikel beplant.", Kostenart), new[] { "Kostenart" });

                // Erforderlich requires a Kostenträger and Keine forbids one. Any other relevance
                // accepts both.
                if (Kostenart.Kostenträgerrelevanz == Kostenträgerrelevanz.Erforderlich && Kostenträger == null)
                    yield return new System.ComponentModel.DataAnnotations.ValidationResult("Für die Kostenart ist ein Kostenträger erforderlich.", new[] { "Kostenträger" });
                else if (Kostenart.Kostenträgerrelevanz == Kostenträgerrelevanz.Keine && Kostenträger != null)
                    yield return new System.ComponentModel.DataAnnotations.ValidationResult("Für die Kostenart darf kein Kostenträger angegeben sein.", new[] { "Kostenträger" });
            }
            
            // KostenstelleId
            if (Kostenstelle != null && Kostenstelle.Buchungssperre)
                yield return new System.ComponentModel.DataAnnotations.ValidationResult(string.Format("Die Kostenstelle {0} ist für Buchungen gesperrt.", Kostenstelle), new[] { "Kostenstelle" });            

            // ProjektId
            if (Projekt != null && Projekt.Abgeschlossen)
                yield return new System.ComponentModel.DataAnnotations.ValidationResult(string.Format("Das Projekt {0} ist bereits abgeschlossen.", Projekt), new[] { "Projekt" });

            // Point 7.3 (kostenart): Ein Steuerschlüssel wird an einer Kostenart nur hinterlegt, wenn die steuerlichen Rahmenbedingungen unbedingt erfüllt sein müssen
            if (Kostenart?.Steuerschlüssel != null)
            {
                // Netto invoices accept only a Kostenart key of type Netto or NettoVSt. Brutto
                // invoices accept only NichtSteuerbar or Brutto. A mismatch ends validation with
                // this single message.
                if (this.Rechnung.IsNetto)
                {
                    // if Kostenart is hinterlegt, angegebener Steuerschlüssel aus Kostenart ist wirksam, Eingabe darf nicht geändert werden
                    if (Kostenart.Steuerschlüssel.Typ != Steuertyp.Netto && Kostenart.Steuerschlüssel.Typ != Steuertyp.NettoVSt)
                    {
                        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Die angegebene Kostenart legt einen Steuerschlüssel für Bruttorechnungen fest und kann daher nicht in einer Nettorechnung verwendet werden.", new[] { "Kostenart" });
                        yield break;
                    }
                }
                else
                {
                    // if rechnung brutto, dann muss steuerschlüssel der kostenart auch im Typ brutto sein
                    if (Kostenart.Steuerschlüssel.Typ != Steuertyp.NichtSteuerbar && Kostenart.Steuerschlüssel.Typ != Steuertyp.Brutto)
                    {
                        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Die angegebene Kostenart legt einen Steuerschlüssel für Nettorechnungen fest und kann daher nicht in einer Bruttorechnung verwendet werden.", new[] { "Kostenart" });
                        yield break;
                    }
                }
            }

            // Checks on the chosen tax key. These also apply when the Kostenart has no key of its
            // own.
            if (Steuerschlüssel != null)
            {
                // Incident 73268 - Klasse 1: gelöschten Steuerschlüssel nicht mehr zulassen
                if (Steuerschlüssel.IsDeleted)
                {
                    // This check does not stop validation, so the type checks below can add
                    // further messages.
                    yield return new System.ComponentModel.DataAnnotations.ValidationResult("Der Steuerschlüssel darf nicht gelöscht sein.", new[] { "Steuerschlüssel" });
                }

                // Im Erfassungsdialog dürfen auch Steuerschlüssel ohne Vorsteuerabzug verwendet werden
                if (this.Rechnung.IsNetto)
                {
                    // Netto special case: Since Steuerschluessel can also come from kostentraeger (not only kostenart), we can not 
                    // simply check for kostenart.Steuerschluessel.
                    if (Steuerschlüssel.Typ != Steuertyp.Netto && Steuerschlüssel.Typ != Steuertyp.NettoVSt)
                    {
                        yield return new System.ComponentModel.DataAnnotations.ValidationResult("In einer Nettorechnung können nur Netto-Steuerschlüssel mit oder ohne Vorsteuerabzug verwendet werden.", new[] { "Steuerschlüssel" });
                        yield break;
                    }
                }
                else
                {
                    // ...but in Bruttorechnung it is also allowed to use Steuerschlüssel without Vorsteuerabzug if it is not steuerbar
                    if (Steuerschlüssel.Typ != Steuertyp.NichtSteuerbar && Steuerschlüssel.Typ != Steuertyp.Brutto)
                    {
                        yield return new System.ComponentModel.DataAnnotations.ValidationResult("In einer Bruttorechnung können nur der nicht steuerbare Steuerschlüssel oder Brutto-Steuerschlüssel verwendet werden.", new[] { "Steuerschlüssel" });
                        yield break;
                    }
                }

                // Incident 75432 - Kostenträger.Leistungstyp is not NULL anymore
                if (Kostenträger != null)
                {
                    if (this.Rechnung.IsNetto)
                    {
                        // && binds tighter than ||. A steuerbar Kostenträger needs type Netto, and
                        // a non-steuerbar one needs type NettoVSt.
                        if (Kostenträger.Leistungstyp.IsSteuerbar && Steuerschlüssel.Typ != Steuertyp.Netto || !Kostenträger.Leistungstyp.IsSteuerbar && Steuerschlüssel.Typ != Steuertyp.NettoVSt)
                        {
                            yield return new System.ComponentModel.DataAnnotations.ValidationResult("Da der Kostenträger " + (!Kostenträger.Leistungstyp.IsSteuerbar ? "nicht " : "") + "steuerbar ist, dürfen nur Netto-Steuerschlüssel " + (Kostenträger.Leistungstyp.IsSteuerbar ? "mit" : "ohne") + " Vorsteuerabzug verwendet werden.", new[] { "Kostenträger", "Steuerschlüssel" });
                            yield break;
                        }
                    }

                    // If kostenträger is nicht steuerbar, einzige erlaubte Steuerschlüssel ist Typ nicht steuerbar (in Bruttorechnung)
                    if (!this.Rechnung.IsNetto && !Kostenträger.Leistungstyp.IsSteuerbar && Steuerschlüssel.Typ  != Steuertyp.NichtSteuerbar)
                    {
                        yield return new System.ComponentModel.DataAnnotations.ValidationResult("Der Kostenträger ist nicht steuerbar, es wurde aber ein steuerbarer Steuerschlüssel angegeben.", new[] { "Kostenträger", "Steuerschlüssel" });
                        yield break;
                    }
                }

                //Point 14 (Case 2): Falls Steuerschlüssel der Kostenart und Steuerschlüssel des Kostenträgers unterschiedlich sind, dann muss der nicht steuerbare Steuerschlüssel mit gleichem Steuersatz verwendet werden.
                if (Kostenart?.Steuerschlüssel != null)
                {
                    // If this is Nettorechnung and no kostenträger is specified: if kostenart has a Steuerschlüssel of Typ Netto, ensure that steuerschluessel is also Typ Netto with the same Steuersatz.
                    if (this.Rechnung.IsNetto)
                    {
                        if (Kostenträger == null || !Kostenträger.Leistungstyp.IsSteuerbar)
                        {
                            if (Steuerschlüssel.Typ == Steuertyp.Netto)
                            {
                                // The rates must match exactly. A Kostenart key at 0.19 with a
                                // chosen key at 0.07 gives this error.
                                if (Steuerschlüssel.Steuersatz != Kostenart.Steuerschlüssel.Steuersatz)
                                {
                                    yield return new System.ComponentModel.DataAnnotations.ValidationResult($"Für die Kostenart ist ein Netto-Steuerschlüssel mit Vorsteuerabzug mit {Kostenart.Steuerschlüssel.Steuersatz:P0} hinterlegt. Es muss ein entsprechender Steuerschlüssel ohne Vorsteuerabzug mit dem gleichen Steuersatz angegeben werden.", new[] { "Kostenträger", "Steuerschlüssel" });
                                }
                                // Validation ends here whether or not the rates matched, so the Id
                                // match check at the end never runs in this case.
                                yield break;
                            }
                        }
                    }

                    //Point 14 (Case 2): + Falls Steuerschlüssel der Kostenart und Steuerschlüssel des Kostenträgers unterschiedlich sind, dann muss der nicht steuerbare Steuerschlüssel mit gleichem Steuersatz verwendet werden. Ignore rate because it is always 0.
                    if (!this.Rechnung.IsNetto && Steuerschlüssel != null && Kostenträger != null && !Kostenträger.Leistungstyp.IsSteuerbar)
                    {
                        //Always ok.
                        yield break;
                    }
                }
            }

            // Steuerschlüssel Eingabepfl. wenn Steuer an Kostenart hinterlegt
            if (Kostenart?.Steuerschlüssel != null && Kostenart?.Steuerschlüssel.Id != Steuerschlüssel?.Id)
            {
                // Reached only when no earlier rule ended validation. The chosen key must be the
                // Kostenart key by Id. A missing key also fails, and so do Kostenart key 5 with
                // chosen key 7.
                yield return new System.ComponentModel.DataAnnotations.ValidationResult("Für die Kostenart ist ein Steuerschlüssel hinterlegt, dieser wurde jedoch nicht angegeben.", new[] { "Kostenart", "Steuerschlüssel" });
            }

        }
        #endregion
    }

    internal class AufteilungConfiguration : EntityTypeConfiguration<Aufteilung>
    {
        public AufteilungConfiguration()
        {
            // No inverse on Tag, so EF keeps the pairs in its own join table.
            HasMany(o => o.Tags)
                .WithMany();

            // Navigation hierher
            HasMany(o => o.Ergebnisse)
                .WithRequired(o => o.Aufteilung);
        }
    }
}
