/*
 * Abstract base of the Kostenstelle tree, with Geschäftsbereich nodes as parents and the same tree
 * event handler pattern as the other families. It adds Kurzbezeichnung, a Bereich number, a
 * Kommentar and linked ProjektBase entries.
 */
using Telrovik.DataModels.Attributes;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Base;
using Telrovik.Shared;

namespace Telrovik.DataModels.Business
{
    [EntityEventHandler(typeof(BusinessBaseObjectTreeEventHandler<KostenstelleBase, Geschäftsbereich>))]
    public abstract class KostenstelleBase : BusinessBaseObject<KostenstelleBase, Geschäftsbereich>
    {

        public string Kurzbezeichnung { get; set; }
        public int Bereich { get; set; }

        public string Kommentar { get; set; }

        public virtual ICollection<ProjektBase> Projekte { get; set; }


    }
}
