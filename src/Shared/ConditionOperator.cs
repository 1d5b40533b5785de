/*
 * Four conditions a value can be tested against: truth or emptiness.
 */
namespace Telrovik.Shared
{
    public enum ConditionOperator
    {
        IsTrue,
        IsFalse,
        Empty,
        NotEmpty
    }
}
