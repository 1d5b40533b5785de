/*
 * Gives projects the business-object permission handler's rules unchanged, overriding nothing.
 */
namespace Telrovik.DataModels.Business
{
    internal class ProjektPermissionHandler : BusinessBaseObjectPermissionHandler<Projekt>
    {
    }
}
