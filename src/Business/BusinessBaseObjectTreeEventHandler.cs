/*
 * On save, rebuilds each node's ancestor set from its Parent chain and keeps the two-way
 * AllParents/AllChildren links in step. This covers the saved node and the descendants it listed
 * before the save; deleting changes nothing.
 */
using Telrovik.DataModels.Base;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Telrovik.DataModels.Business
{
    /// <summary>
    /// Hält beim Speichern AllParents und AllChildren als transitive Hülle von Parent, für den Knoten und alle Knoten darunter.
    /// </summary>
    internal class BusinessBaseObjectTreeEventHandler<TBase, TParent> : IEntityEventHandler
        where TBase : BusinessBaseObject<TBase, TParent>
        where TParent : TBase
    {
        public void OnDelete(Minimal entity, DbContext context)
        {
        }

        public void OnSave(Minimal entity, DbContext context)
        {
            var node = (TBase)entity;
            // Snapshot, because the loop below edits AllChildren lists that this sequence would
            // otherwise still be enumerating.
            foreach (var item in new[] { node }.Concat(node.AllChildren ?? Enumerable.Empty<TBase>()).ToList())
            {
                var parents = new List<TBase>();
                for (TBase parent = item.Parent; parent != null; parent = parent.Parent)
                    parents.Add(parent);

                item.AllParents ??= new List<TBase>();
                // Example: a node moved from under A to under B drops A from its AllParents and
                // from A.AllChildren, then gains B in both. Its descendants get the same swap.
                foreach (var former in item.AllParents.Except(parents).ToList())
                {
                    item.AllParents.Remove(former);
                    former.AllChildren?.Remove(item);
                }
                foreach (var parent in parents.Except(item.AllParents).ToList())
                {
                    item.AllParents.Add(parent);
                    (parent.AllChildren ??= new List<TBase>()).Add(item);
                }
            }
        }
    }
}
