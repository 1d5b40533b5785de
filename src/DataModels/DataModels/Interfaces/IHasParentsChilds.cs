/*
 * Exposes settable collections of all children and all parents, both typed by T.
 */
using System.Collections.Generic;

namespace Telrovik.DataModels.Interfaces
{
    public interface IHasParentsChilds<T>
    {
        ICollection<T> AllChildren { get; set; }
        ICollection<T> AllParents { get; set; }
    }
}
