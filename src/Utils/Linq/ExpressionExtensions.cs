using System.Linq.Expressions;

namespace Telrovik.Utils.Linq
{
    public static class ExpressionExtensions
    {
        /// <summary>
        /// Liest die Eigenschaft am konkreten Typ des Ausdrucks: Umwandlungen (etwa auf ein Interface) werden entfernt,
        /// damit LINQ to Entities den Ausdruck übersetzen kann.
        /// </summary>
        public static Expression Property(this Expression expression, string propertyName)
        {
            while (expression.NodeType == ExpressionType.Convert || expression.NodeType == ExpressionType.ConvertChecked)
                expression = ((UnaryExpression)expression).Operand;
            return Expression.Property(expression, propertyName);
        }
    }
}
