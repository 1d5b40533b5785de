/*
 * Exposes settable collections of parents and children, both of the same type TParent.
 */
using System.Collections.Generic;

namespace Telrovik.DataModels.Interfaces
{
    public interface IParents<TParent>
    {
        ICollection<TParent> Parents { get; set; }
        ICollection<TParent> Children { get; set; }
    }
}
