/*
 * EntityBase adds audit data to Minimal: when and by whom an entity was created and last modified.
 * Both person ids are nullable, and the creation fields carry the NonTracking marker.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Telrovik.DataModels.Historization;
using Telrovik.DataModels.Staff;
using Telrovik.Shared;

namespace Telrovik.DataModels.Base
{
    public abstract class EntityBase : Minimal
    {

        [NonTracking]
        public DateTime CreatedAt { get; set; }

        [NonTracking]
        public virtual Person CreatedBy { get; set; }
        [NonTracking]
        public int? CreatedById { get; set; }

        public DateTime ModifiedAt { get; set; }
        public virtual Person ModifiedBy { get; set; }
        public int? ModifiedById { get; set; }

    }
}
