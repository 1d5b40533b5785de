using System.Collections.Generic;
using System.Data.Entity;

using Telrovik.DataModels.Base;
using Telrovik.Shared;

namespace Telrovik.DataModels.Permission
{

	/// <summary>
	/// Access Control List, stores granted rights for Entities
	/// </summary>
	public class AccessControlList : Minimal
	{

		/// <summary>
		/// gets or sets the permissions for persons
		/// </summary>
		public virtual ICollection<AccessListPerson> Persons { get; set; }

		/// <summary>
		/// gets or sets permissions for groups
		/// </summary>
		public virtual ICollection<AccessListGroup> Groups { get; set; }

		/// <summary>
		/// gets or sets the change history
		/// </summary>
		public virtual ICollection<AccessListHistoryItem> HistoryItems { get; set; }

	}
}
