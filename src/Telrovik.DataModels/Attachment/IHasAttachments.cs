/*
 * Gives an entity an optional AttachmentList; AttachedId is nullable and the navigation is marked
 * NonTracking.
 */
using Telrovik.DataModels.Historization;

namespace Telrovik.DataModels.Attachment
{
    public interface IHasAttachments
    {
        [NonTracking]
        AttachmentList Attached { get; set; }
        int? AttachedId { get; set; }
    }

}
