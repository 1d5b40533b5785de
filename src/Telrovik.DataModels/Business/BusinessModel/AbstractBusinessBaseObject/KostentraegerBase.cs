/*
 * Abstract base of the Kostenträger tree: Geschäftsfeld nodes are the parents, Kostenträger the
 * leaves, and the tree event handler is registered for the whole family.
 */
using Telrovik.DataModels.Attributes;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Controlling;
using Telrovik.Shared;

namespace Telrovik.DataModels.Business
{
    [EntityEventHandler(typeof(BusinessBaseObjectTreeEventHandler<KostenträgerBase, Geschäftsfeld>))]
    public abstract class KostenträgerBase : BusinessBaseObject<KostenträgerBase, Geschäftsfeld>
    {
        public string Beschreibung { get; set; }
    }
}
