/*
 * Gives an entity an Id and a mandatory AccessControlList link, a non-nullable id whose reference
 * is marked NonTracking.
 */
using Telrovik.DataModels.Historization;

namespace Telrovik.DataModels.Permission
{
    public interface IAccessListControlled
    {
        int Id { get; }

        [NonTracking]
         AccessControlList AccessControlList { get; set; }
        int AccessControlListId { get; set; }
    }
}
