/*
 * Holds tags in a HashSet, so Tag values that are equal are stored only once.
 */
using System.Collections.Generic;

namespace Telrovik.DataModels.Rechnung
{
    public interface IHasTags
    {
        HashSet<Tag> Tags { get; set; }
    }
}
