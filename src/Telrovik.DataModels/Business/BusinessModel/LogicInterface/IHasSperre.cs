/*
 * Contract for entities with Buchungssperre and Planungssperre flags, as Kostenträger has.
 */
namespace Telrovik.DataModels.Business
{
    public interface IHasSperre
    {
        bool Buchungssperre { get; set;}

        bool Planungssperre { get; set; }
    }
}
