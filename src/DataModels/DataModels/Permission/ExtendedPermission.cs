/*
 * Three levels numbered implicitly, with None as the default zero, then Vollzugriff and
 * ErweiterterZugriff.
 */
using System.ComponentModel.DataAnnotations;

namespace Telrovik.DataModels.Permission
{
    public enum ExtendedPermission
    {
        None,
        Vollzugriff,
        ErweiterterZugriff
    }
}
