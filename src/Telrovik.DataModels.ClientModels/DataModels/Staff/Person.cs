/*
 * A staff member: names, personnel number, HR data, group memberships, logins and function
 * allocations. SatisfiesFunction decides rights in a fixed order. Administrators pass first, then
 * the person's own Deny allocations block the request, then the person's own Allow allocations
 * grant it, and finally each directly assigned group is asked, and that group also looks at its
 * ancestors. ActualFunctionAllocations and ImplicitFunctionAllocations list the direct allocations
 * followed by those gathered from the groups. Validate reports usernames repeated within the
 * person's logins.
 */
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Kapazitäten;
using Telrovik.DataModels.Historization;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using Telrovik.DataModels.Attributes;
using Telrovik.Shared;
using Telrovik.Utils;
using DelegateDecompiler;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace Telrovik.DataModels.Staff
{

	[RequiredFunction(RequiredFunctionAttribute.AccessType.Write, 12)]
	[DefaultPermission(CanCreate = true, CanWrite = true)]
	public class Person : EntityBase, IPrincipal, IComparable, INotDeletable, IKeepsHistory, IValidatableObject
	{

		#region Eigenschaften

		/// <summary>
		/// Person - Titel
		/// </summary>
		public string Titel { get; set; }

		/// <summary>
		/// Person - Nachname
		/// </summary>
		[Required]
		public string Nachname { get; set; }

		/// <summary>
		/// Person - Vorname
		/// </summary>
		[Required]
		public string Vorname { get; set; }

		/// <summary>
		/// Titel Vorname Nachname
		/// </summary>
		[Computed]
		public string Name => (!String.IsNullOrEmpty(Titel) ? Titel + " " : "") + Vorname + " " + Nachname;

		/// <summary>
		/// Formats as "Titel Vorname Nachname", and drops the title and its space when Titel is
		/// empty.
		/// </summary>
		public override string ToString() => Name;

		/// <summary>
		/// Personalnummer
		/// </summary>
		[Index(IsUnique = true)]
		[Required]
		[MaxLength(15)]
		public string PN { get; set; }

		/// <summary>
		/// Person - Geschlecht
		/// </summary>
		[Required]
		public Sex Geschlecht { get; set; }

		/// <summary>
		/// Person - E-Mail
		/// </summary>
		public string EMail { get; set; }

		#endregion

		#region Gruppen

		public virtual ICollection<Group> Groups { get; set; }

		/// <summary>
		/// Passes the direct groups to With together with the AllParents of each direct group, so
		/// inherited groups are included without recursion.
		/// </summary>
		public IEnumerable<Group> ActualGroups
			=> Groups.With(Groups?.SelectMany(g => g.AllParents ?? new Group[] {}));

		#endregion

		#region Logins

		public virtual ICollection<LoginInformation> LoginInformations { get; set; }

		#endregion

		#region Hr

		/// <summary>
		/// Person - Kostenstelle
		/// </summary>
		public virtual Kostenstelle Abteilung { get; set; }

		/// <summary>
		/// Person - Foreign Key Kostenstelle
		/// </summary>
		public int? AbteilungId { get; set; }

		/// <summary>
		/// befristet bis
		/// </summary>
		[DataType(DataType.Date)]
		public DateTime? BefristetBis { get; set; }

		public string Position { get; set; }

		public virtual Personalkategorie Kategorie { get; set; }

		public int KategorieId { get; set; }

		[Required]
		public bool Elternzeit { get; set; }

		[Required]
		[Range(0, 1)]
		[DecimalPrecision(18, 4)]
		public decimal Teilzeit { get; set; }

		public string Arbeitgeber { get; set; }

#endregion

		public virtual ICollection<Kostenstellenkapazität> Kapazitäten { get; set; }

		#region Functions

		public virtual ICollection<PersonFunctionAllocation> FunctionAllocations { get; set; }

		/// <summary>
		/// Lists the direct person allocations, both Allow and Deny, followed by every group
		/// allocation from ImplicitFunctionAllocations. It is computed lazily on each enumeration.
		/// </summary>
		public IEnumerable<FunctionAllocation> ActualFunctionAllocations
		{
			get
			{
				foreach (var i in FunctionAllocations ?? new PersonFunctionAllocation[] {})
					yield return i;
				foreach (var i in ImplicitFunctionAllocations)
					yield return i;
			}
		}

		/// <summary>
		/// Yields nothing when ActualGroups is null, and treats a group with a null
		/// FunctionAllocations as having none.
		/// </summary>
		public IEnumerable<GroupFunctionAllocation> ImplicitFunctionAllocations
		{
			get
			{
				if (ActualGroups == null)
					yield break;
				foreach (var group in ActualGroups)
					foreach (var i in group.FunctionAllocations ?? new GroupFunctionAllocation[] {})
						yield return i;
			}
		}

		/// <summary>
		/// Only Allow entries count here. Deny entries are read separately in SatisfiesFunction.
		/// </summary>
		public IEnumerable<Function> AllowedFunctions
			=> FunctionAllocations?.Where(a => a.Permission == FunctionPermission.Allow).Select(a => new Function((uint)a.Number)) ?? new Function[] {};

		/// <summary>
		/// The duplicate check looks at every allocation with this number, whether Allow or Deny,
		/// so a number that is already denied cannot also be allowed through this method.
		/// </summary>
		public void AddAllowedFunction(Function function)
		{
			if (FunctionAllocations?.Any(e => e.Number == function.Value) == true)
				throw new System.ArgumentException("Function already present.", nameof(function));
			if (FunctionAllocations == null)
				FunctionAllocations = new List<PersonFunctionAllocation>();
			FunctionAllocations.Add(new PersonFunctionAllocation()
			{
				Number = (int)function.Value,
				Permission = FunctionPermission.Allow
			});
		}

		/// <summary>
		/// Throws when the collection is null or has no match. Single also throws if more than one
		/// allocation shares the number. The matched allocation is removed whatever its Permission,
		/// so a Deny entry is removed as well.
		/// </summary>
		public void RemoveAllowedFunction(Function function)
		{
			if (FunctionAllocations?.All(e => e.Number != function.Value) != false)
				throw new System.ArgumentException("Function not present.", nameof(function));
			var existing = FunctionAllocations.Single(e => e.Number == function.Value);
			FunctionAllocations.Remove(existing);
		}

		/// <summary>
		/// Deny is checked on the person's own allocations only. It covers an exact match and any
		/// requested function that IsA the denied one. Example: with a Deny on function X, asking
		/// for X returns false even if a group grants X. Because IsAdmin is checked first, an
		/// administrator is never denied.
		/// </summary>
		public bool SatisfiesFunction(Function function)
		{
			if (IsAdmin)
				return true;
			// DENY-Rechte überschreiben alle ALLOW-Rechte
			if (FunctionAllocations?.Any(f =>
					f.Permission == FunctionPermission.Deny && (
						function == (Function)f.Number
						|| function.IsA((Function)f.Number))) == true)
				return false;
			if (AllowedFunctions?.Any(f => function.SatisfiedBy(f)) == true)
				return true;
			if (Groups?.Any(g => g.SatisfiesFunction(function)) == true)
				return true;
			return false;
		}

#endregion
		/// <summary>
		/// Orders by Nachname, then Vorname. When obj is not a Person, the names are compared with
		/// obj through string.CompareTo, which returns 1 for null and throws for a non-string
		/// object.
		/// </summary>
		public int CompareTo(Object obj)
		{
			var other = obj as Person;
			int compareSurname = other != null ? String.Compare(Nachname, other.Nachname) : Nachname.CompareTo(obj);
			if (compareSurname == 0)
				return other != null ? String.Compare(Vorname, other.Vorname) : Vorname.CompareTo(obj);
			return compareSurname;
		}

		/// <summary>
		/// Groups only this person's logins by Username, so each name that appears more than once
		/// gives one result. Example: "a", "a", "b" yields a single error for "a". Uniqueness
		/// across persons depends on the unique index on Username.
		/// </summary>
		public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
		{
			// Logins dürfen im gesamten System nur einmal vorkommen.
			if (LoginInformations != null)
				foreach (var groupName in LoginInformations.GroupBy(i => i.Username).Where(g => g.Count() > 1).Select(g => g.Key))
					yield return new ValidationResult($"Der Benutzername \"{groupName}\" wurde mehrfach angegeben.", new[] { nameof(LoginInformations) });
		}

		/// <summary>
		/// Needs an exact Administration entry among the person's own Allow functions, or a direct
		/// group that satisfies Administration. Deny entries are not considered here.
		/// </summary>
		public bool IsAdmin
			=> AllowedFunctions?.Contains(Functions.Administration) == true
			|| Groups?.Any(g => g.SatisfiesFunction(Functions.Administration)) == true;

		#region INotDeletable
		public DateTime? DeletedAt { get; set; }

		public int? DeletedById { get; set; }

		public virtual Person DeletedBy { get; set; }
		#endregion

		#region IKeepsHistory

		public int? EntityHistoryId { get; set; }

		public virtual EntityHistory EntityHistory { get; set; }

		#endregion

	}
}
