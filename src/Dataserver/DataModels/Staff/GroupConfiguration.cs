/*
 * Maps both self-joins of Group as many-to-many: the direct Parents/Children, and the
 * AllParents/AllChildren pair used for ancestor lookups.
 */
using System.Data.Entity.ModelConfiguration;

namespace Telrovik.DataModels.Staff
{

	public class GroupConfiguration : EntityTypeConfiguration<Group>
	{

		public GroupConfiguration()
		{
			HasMany(e => e.Parents).WithMany(e => e.Children);
			HasMany(e => e.AllParents).WithMany(e => e.AllChildren);
		}

	}

}
