/*
 * The non-generic form exposes only ParentId, and the generic form adds a typed Parent reference.
 */
namespace Telrovik.DataModels.Interfaces
{
    public interface IParent
    {
        int? ParentId { get; set; }
    }

    public interface IParent<TParent> : IParent
    {
        TParent Parent { get; set; }
    }
}
