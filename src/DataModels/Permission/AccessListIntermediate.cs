/*
 * Maps the join row that links one person to an access-list group. The row also holds the write
 * flag and extended permissions that the person gets through that group.
 * AccessListPerson.SatisfiesExtendedPermission and PermissionHandlerExtensions.IsWritable both
 * read these rows. The fluent configuration class below sets up the foreign keys and delete
 * behaviour.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace Telrovik.DataModels.Permission
{
	public class AccessListIntermediate : Base.Minimal
	{
		/// <summary>
		/// Used by one non-unique index whose columns are AccessListGroupId, PersonId, CanWrite and
		/// ReflectedGroupId, in that order.
		/// </summary>
		private const string CombinedIndexName = "IX_Combined";

		/// <summary>
		/// The primary key is composite. Its columns are AccessListGroupId, AccessControlListId,
		/// GroupId and PersonId, ordered by Column orders 2 to 5.
		/// </summary>
		[Key]
		[ForeignKey(nameof(AccessListGroup))]
		[Column(Order = 2)]
		[Index(CombinedIndexName, Order = 1)]
		public int AccessListGroupId { get; set; }
		public virtual AccessListGroup AccessListGroup { get; set; }

		[Key]
		[ForeignKey(nameof(Person))]
		[Column(Order = 5)]
		[Index(CombinedIndexName, Order = 2)]
		public int PersonId { get; set; }
		public virtual Staff.Person Person { get; set; }

		/// <summary>
		/// AccessControlListId and GroupId have no navigation property here. Together with
		/// AccessListGroupId they form the composite foreign key to AccessListGroup that is
		/// declared in the configuration.
		/// </summary>
		[Key]
		[Column(Order = 3)]
		public int AccessControlListId { get; set; }

		[Key]
		[Column(Order = 4)]
		public int GroupId { get; set; }

		/// <summary>
		/// ReflectedGroupId is not part of the key. Its relationship is configured without cascade
		/// delete.
		/// </summary>
		[ForeignKey(nameof(ReflectedGroup))]
		[Index(CombinedIndexName, Order = 4)]
		public int ReflectedGroupId { get; set; }
		public virtual Staff.Group ReflectedGroup { get; set; }

		public ExtendedPermission ExtendedPermissions { get; set; }

		[Index(CombinedIndexName, Order = 3)]
		public bool CanWrite { get; set; }
	}

	/// <summary>
	/// All three relationships are required. Deleting an AccessListGroup or a Person cascades to
	/// these rows, while ReflectedGroup is explicitly set not to cascade.
	/// </summary>
	public class AccessListIntermediateConfiguration : EntityTypeConfiguration<AccessListIntermediate>
	{
		// Konstruktor für Fluent API Konfiguration
		public AccessListIntermediateConfiguration()
		{
			// Gruppe entfernt = alle verknüpften Personen entfernt
			HasRequired(e => e.AccessListGroup).WithMany(e => e.Intermediates).HasForeignKey(e => new { e.AccessListGroupId, e.AccessControlListId, e.GroupId }).WillCascadeOnDelete();

			// Person entfernt
			HasRequired(e => e.Person).WithMany().HasForeignKey(e => e.PersonId).WillCascadeOnDelete();

			// Gruppe der Person entfernt => Verlinkung entfernen, nicht Person entfernen
			HasRequired(e => e.ReflectedGroup).WithMany().HasForeignKey(e => e.ReflectedGroupId).WillCascadeOnDelete(false);
		}
	}
}
