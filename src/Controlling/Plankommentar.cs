/*
 * Stores a comment on a basis (type and year) that is attached to exactly one Kostenart or
 * Bilanzposition. Writing it needs finance-controlling write permission and also goes through its
 * own permission handler. Validate enforces the one-of-two attachment, and the shared unique index
 * allows only one comment per basis, year and target.
 */
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Bilanz;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Permission;

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telrovik.DataModels.Controlling
{
	[PermissionHandler(typeof(PlankommentarPermissionHandler))]
	[RequiredFunction(RequiredFunctionAttribute.AccessType.Write, (uint)AccessPermission.Finanzcontrolling)]
	public class Plankommentar : EntityBase, IValidatableObject
	{
		/// <summary>
		/// All four indexed properties use this name, so together they form one composite unique
		/// index in the order BasisType, BasisYear, BilanzpositionId, KostenartId.
		/// </summary>
		private const string uniqueKey = "Unique_" + nameof(Plankommentar);

		[Index(uniqueKey, Order = 1, IsUnique = true)]
		public BasisType BasisType { get; set; }

		[Index(uniqueKey, Order = 2, IsUnique = true)]
		public short BasisYear { get; set; }

		[Required]
		public string Beschreibung { get; set; }

		public string Bemerkung { get; set; }

		[Index(uniqueKey, Order = 3, IsUnique = true)]
		public int? BilanzpositionId { get; set; }
		public virtual BilanzpositionBase Bilanzposition { get; set; }

		[Index(uniqueKey, Order = 4, IsUnique = true)]
		public int? KostenartId { get; set; }
		public virtual Kostenart Kostenart { get; set; }

		/// <summary>
		/// Checks only the foreign key ids, not the navigation properties. The yield break stops
		/// after the both-set error, so at most one result is returned.
		/// </summary>
		public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
		{
			if (KostenartId != null && BilanzpositionId != null)
			{
				yield return new ValidationResult(
					"Ein Kommentar darf nicht gleichzeitig einer Kostenart und einer Bilanzposition zugeordnet sein.",
					new[] { nameof(KostenartId), nameof(BilanzpositionId) }
				);
				yield break;
			}

			if (KostenartId == null && BilanzpositionId == null)
			{
				yield return new ValidationResult(
					"Ein Kommentar muss einer Kostenart oder einer Bilanzposition zugeordnet sein.",
					new[] { nameof(KostenartId), nameof(BilanzpositionId) }
				);
			}
		}
	}
}
