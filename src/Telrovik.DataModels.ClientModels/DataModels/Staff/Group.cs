/*
 * A named group of persons arranged in a parent/child hierarchy, with function allocations of its
 * own. Rights checks read the group's own allocations and then the flattened AllParents
 * collection, and member lists read the flattened AllChildren collection. Neither lookup walks
 * Parents or Children recursively, so the results are only as complete as AllParents/AllChildren
 * are.
 */
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using Telrovik.DataModels.Attributes;
using Telrovik.Shared;
using Telrovik.Utils;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Telrovik.DataModels.Staff
{

	[System.Serializable]
	[RequiredFunction(RequiredFunctionAttribute.AccessType.Write, 3074)]
	[DefaultPermission(CanCreate = true, CanWrite = true)]
	public class Group : EntityBase, IPrincipal, IParents<Group>, IHasParentsChilds<Group>
	{

		#region Eigenschaften

		[Required]
		public virtual string Name { get; set; }

		public virtual string Description { get; set; }

		#endregion

		#region Personen

		public virtual ICollection<Person> Persons { get; set; }

		/// <summary>
		/// If Persons is null the whole result is null. Otherwise Persons is passed to With along
		/// with the members of every descendant group, and soft-deleted persons (DeletedAt set) are
		/// filtered out.
		/// </summary>
		public IEnumerable<Person> ActualPersons
			=> Persons?.With(AllChildren?.SelectMany(g => g.Persons ?? new Person[] { })).Where(p => !p.DeletedAt.HasValue);

		#endregion

		#region Gruppen

		public virtual ICollection<Group> Children { get; set; }

		public virtual ICollection<Group> Parents { get; set; }

		#endregion

		#region IFunctionAllocations

		public virtual ICollection<GroupFunctionAllocation> FunctionAllocations { get; set; }

		/// <summary>
		/// Returns allocations inherited from every group in AllParents, not this group's own. It
		/// is empty when AllParents is null.
		/// </summary>
		public IEnumerable<GroupFunctionAllocation> ImplicitFunctionAllocations
			=> AllParents?.SelectMany(g => g.FunctionAllocations ?? new GroupFunctionAllocation[] { }) ?? new GroupFunctionAllocation[] { };

		/// <summary>
		/// Covers only this group's own allocations. Inherited rights are checked separately in
		/// SatisfiesFunction.
		/// </summary>
		public IEnumerable<Function> AllowedFunctions
			=> FunctionAllocations?.Select(i => new Function((uint)i.Number)) ?? new Function[] { };

		#endregion

		#region helpers

		/// <summary>
		/// Flattened ancestor and descendant sets, used in place of recursion.
		/// </summary>
		public virtual ICollection<Group> AllChildren { get; set; }

		public virtual ICollection<Group> AllParents { get; set; }

		#endregion

		#region Functions

		/// <summary>
		/// Refuses a second allocation with the same number, and creates the collection on first
		/// use.
		/// </summary>
		public void AddAllowedFunction(Function function)
		{
			if (FunctionAllocations?.Any(e => e.Number == function.Value) == true)
				throw new System.ArgumentException("Function already present.", nameof(function));
			if (FunctionAllocations == null)
				FunctionAllocations = new List<GroupFunctionAllocation>();
			FunctionAllocations.Add(new GroupFunctionAllocation()
			{
				Number = (int)function.Value,
			});
		}

		/// <summary>
		/// Throws if the collection is null or holds no allocation with this number. Otherwise it
		/// removes the first one that matches.
		/// </summary>
		public void RemoveAllowedFunction(Function function)
		{
			if (FunctionAllocations?.Any(e => e.Number == function.Value) != true)
				throw new System.ArgumentException("Function not present.", nameof(function));
			var existing = FunctionAllocations.First(e => e.Number == function.Value);
			FunctionAllocations.Remove(existing);
		}

		/// <summary>
		/// True if an own function or a function of any group in AllParents satisfies the request.
		/// For example, a function granted to a grandparent counts only when that grandparent is
		/// listed in AllParents.
		/// </summary>
		public bool SatisfiesFunction(Function function)
			=> AllowedFunctions?.Any(f => function.SatisfiedBy(f)) == true
			|| AllParents?.Any(g => g.AllowedFunctions.Any(f => function.SatisfiedBy(f))) == true;

		#endregion

		public override string ToString()
			=> Name;

	}
}
