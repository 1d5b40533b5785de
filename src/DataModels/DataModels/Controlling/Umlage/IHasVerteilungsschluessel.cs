/*
 * The empty non-generic marker lets code test for any key type, while the generic form exposes a
 * typed Verteilungsschlüssel.
 */
namespace Telrovik.DataModels.Controlling.Umlage
{
    public interface IHasVerteilungsschlüssel
    {
    }

    public interface IHasVerteilungsschlüssel<T> : IHasVerteilungsschlüssel where T : Verteilungsschlüssel
    {
        T Verteilungsschlüssel { get; set; }
    }
}
