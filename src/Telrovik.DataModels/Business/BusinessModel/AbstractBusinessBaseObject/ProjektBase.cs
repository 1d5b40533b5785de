/*
 * Abstract base of the project tree, with Cluster nodes as parents. It adds Beschreibung,
 * Themenfeld and links to a KostenstelleBase and a Geschäftsfeld.
 */
using Telrovik.DataModels.Attributes;
using Telrovik.DataModels.Controlling.Common;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Telrovik.DataModels.Base;

namespace Telrovik.DataModels.Business
{
    [EntityEventHandler(typeof(BusinessBaseObjectTreeEventHandler<ProjektBase, Cluster>))]
    public abstract class ProjektBase : BusinessBaseObject<ProjektBase, Cluster>
    {
        public string Beschreibung { get; set; }

        public virtual KostenstelleBase Kostenstelle { get; set; }
        /// <summary>
        /// Both ids are nullable, so a project may lack either link.
        /// </summary>
        public int? KostenstelleId { get; set; }

        public virtual Geschäftsfeld Geschäftsfeld { get; set; }
        public int? GeschäftsfeldId { get; set; }
        
        public string Themenfeld { get; set; }
    }
}
