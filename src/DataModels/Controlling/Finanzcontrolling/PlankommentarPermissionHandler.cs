/*
 * Governs access to plan comments: anyone may create them, visibility is narrowed by a required
 * predicate, and editing depends on the comment's cost type.
 */
using System;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using static Telrovik.Shared.Functions;
using System.Linq.Expressions;


namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
	internal class PlankommentarPermissionHandler : IEntityPermissionHandler<Plankommentar>, IEntityPermissionHandler
	{
		public bool CanCreate(Person person)
		{
			return true;
		}

		public Expression<Func<Plankommentar, bool>> GetPredicate(Person person)
		{
			return null;
		}

		public Expression<Func<Plankommentar, bool>> GetRequiredPredicate(Person person)
		{
			// Without the Plankommentare function every comment is filtered out. With it, comments
			// on a permitted cost type or on any balance item remain.
			if (person.SatisfiesFunction(ControllingFunctions.FinanzcontrollingFunctions.Plankommentare))
			{
				return r => (r.KostenartId.HasValue && PermissionChecker.IsAllowed(r.Kostenart, person, true)) || r.BilanzpositionId.HasValue;
			}
			else
			{
				return r => false;
			}
		}

		public bool IsWritable(Plankommentar entity, Person person)
		{
			// Comments without a cost type are writable by anyone, even without the Plankommentare
			// function.
			if (!entity.KostenartId.HasValue)
			{
				return true;
			}

			return PermissionChecker.IsAllowed(entity.Kostenart, person, true);
		}

		/// <summary>
		/// Non-generic entry point; passing another type throws InvalidCastException.
		/// </summary>
		public bool IsWritable(object entity, Person person)
		{
			return IsWritable((Plankommentar)entity, person);
		}
	}
}
