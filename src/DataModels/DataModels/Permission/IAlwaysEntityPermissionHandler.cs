using Telrovik.DataModels.Base;

namespace Telrovik.DataModels.Permission
{
    /// <summary>
    /// Kennzeichnet einen Permission-Handler, den der Datenserver immer anwendet.
    /// </summary>
    public interface IAlwaysEntityPermissionHandler<T> : IEntityPermissionHandler<T> where T : EntityBase
    {
    }
}
