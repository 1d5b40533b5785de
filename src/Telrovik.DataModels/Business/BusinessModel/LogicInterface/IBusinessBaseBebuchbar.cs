/*
 * Leaf contract exposing only the summing parent; Kostenträger and Projekt implement it.
 */
namespace Telrovik.DataModels.Business
{
    public interface IBusinessBaseBebuchbar
    {
        IBusinessBaseSumme Parent { get; set; }
    }
}
