/*
 * Escalation rules for invoices: a color, a day count, which roles to notify, and extra persons
 * and groups. Four empty subclasses tell the kinds of escalation apart by type alone. The
 * configuration maps persons and groups as one-directional many-to-many lists.
 */
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;

using System.Collections.Generic;
using System.Data.Entity.ModelConfiguration;

namespace Telrovik.DataModels.Rechnung.Eskalation
{
	[RequiredFunction(RequiredFunctionAttribute.AccessType.Write, (uint)AccessPermission.Rechnung)]
	public abstract class Eskalation : Minimal
	{
		public int Color { get; set; }
		/// <summary>
		/// A byte, so the day count can range from 0 to 255.
		/// </summary>
		public byte Days { get; set; }
		public bool NotifyRechnungsverantwortlicher { get; set; }
		public bool NotifyAufteilungsverantwortliche { get; set; }
		public bool NotifyKostenstelle { get; set; }
		public bool NotifyPrüfungPermissioned { get; set; }
		public virtual ICollection<Person> Persons { get; set; }
		public virtual ICollection<Group> Groups { get; set; }
	}

	internal class EskalationConfiguration : EntityTypeConfiguration<Eskalation>
	{
		public EskalationConfiguration()
		{
			HasMany(e => e.Persons).WithMany();
			HasMany(e => e.Groups).WithMany();
		}
	}

	public class Gesamteskalation : Eskalation
	{
	}

	public class Prüfungseskalation : Eskalation
	{
	}

	public class Skontoeskalation : Eskalation
	{
	}

	public class Zahlungseskalation : Eskalation
	{
	}
}
