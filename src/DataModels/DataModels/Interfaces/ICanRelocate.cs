namespace Telrovik.DataModels.Interfaces
{
    /// <summary>
    /// Extends IParent, so every relocatable entity also exposes a nullable ParentId.
    /// </summary>
    public interface ICanRelocate : IParent
    {
        bool CanRelocate { get; } // gibt an, ob an den Datensätzen Kopplungen bestehen, die bei einem Wechsel des Mandanten entfernt oder ersetzt werden müssen 
    }
}
