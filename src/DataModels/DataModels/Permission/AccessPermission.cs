namespace Telrovik.DataModels.Permission
{
    /// <summary>
    /// Funktionen, die für den Zugriff auf ganze Bereiche erforderlich sind.
    /// </summary>
    public enum AccessPermission : uint
    {
        Finanzcontrolling = 0x0202,
        Rechnung = 0x0D
    }
}
