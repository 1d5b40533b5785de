/*
 * Abstract common base for conditions that adds no members to Minimal.
 */
using Telrovik.DataModels.Base;

namespace Telrovik.DataModels.Rechnung
{
    public abstract class Condition : Minimal
    {
    }
}
