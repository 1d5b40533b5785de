/*
 * Three levels numbered implicitly: Read is zero, Write is one and Deny is two.
 */
using System.ComponentModel.DataAnnotations;

namespace Telrovik.DataModels.Permission
{
    public enum PermissionAccess
    {
        Read,
        Write,
        Deny,
    }

}
