/*
 * A sum level passes its required predicate when at least one undeleted leaf of its kind anywhere
 * below it passes IsAllowed for the person: Geschäftsbereich through Kostenstelle, Geschäftsfeld
 * through Kostenträger, Kontengruppe through Kostenart. AllChildren is the transitive closure kept
 * by the tree event handler, so leaves at any depth count, and a sum with no such leaf is
 * excluded.
 */
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Staff;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Telrovik.DataModels.Business
{
    internal class GeschäftsbereichPermissionHandler : BusinessBaseSummePermissionHandler<Geschäftsbereich>
    {
        public override Expression<Func<Geschäftsbereich, bool>> GetRequiredPredicate(Person person)
        {
            return e => e.AllChildren.OfType<Kostenstelle>().Any(c => !c.DeletedAt.HasValue && c.IsAllowed(person, true));
        }
    }

    internal class GeschäftsfeldPermissionHandler : BusinessBaseSummePermissionHandler<Geschäftsfeld>
    {
        public override Expression<Func<Geschäftsfeld, bool>> GetRequiredPredicate(Person person)
        {
            return e => e.AllChildren.OfType<Kostenträger>().Any(c => !c.DeletedAt.HasValue && c.IsAllowed(person, true));
        }
    }

    internal class KontengruppePermissionHandler : BusinessBaseSummePermissionHandler<Kontengruppe>
    {
        public override Expression<Func<Kontengruppe, bool>> GetRequiredPredicate(Person person)
        {
            return e => e.AllChildren.OfType<Kostenart>().Any(c => !c.DeletedAt.HasValue && c.IsAllowed(person, true));
        }
    }
}
