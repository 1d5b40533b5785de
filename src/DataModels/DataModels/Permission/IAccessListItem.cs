using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Permission
{
    internal interface IAccessListItem
    {
        IPrincipal Principal { get; set; }
    }
}
