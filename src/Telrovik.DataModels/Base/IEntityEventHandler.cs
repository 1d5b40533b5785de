/*
 * Handler contract with save and delete hooks, each given the entity and its DbContext.
 */
using System.Data.Entity;

namespace Telrovik.DataModels.Base
{
    public interface IEntityEventHandler
    {
        void OnSave(Minimal entity, DbContext context);
        void OnDelete(Minimal entity, DbContext context);
    }
}
