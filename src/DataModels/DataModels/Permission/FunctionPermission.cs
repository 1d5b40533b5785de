using System.ComponentModel.DataAnnotations;

namespace Telrovik.DataModels.Permission
{
    public enum FunctionPermission
    {
        /// <summary>
        /// Explicit numbers, so members can be reordered without changing stored values.
        /// </summary>
        None          = 0,
        Allow         = 1,
        Deny          = 2,                      // wird bei der Vererbung gesetzt; hat höchste Priorität
    }
}
