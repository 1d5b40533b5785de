/*
 * Abstract base of the Kostenart tree, whose parents are Kontengruppe nodes; it adds Beschreibung
 * and InterneHinweise.
 */
using Telrovik.DataModels.Attributes;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Controlling;
using Telrovik.Shared;

namespace Telrovik.DataModels.Business
{
    /// <summary>
    /// Tree event handler for the whole Kostenart family, parameterized with its base and parent
    /// types.
    /// </summary>
    [EntityEventHandler(typeof(BusinessBaseObjectTreeEventHandler<KostenartBase, Kontengruppe>))]
    public abstract class KostenartBase : BusinessBaseObject<KostenartBase, Kontengruppe>
    {
        public string Beschreibung { get; set; }

        public string InterneHinweise { get; set; }
        
    }
}
