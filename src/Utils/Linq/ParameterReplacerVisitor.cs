using System.Linq.Expressions;

namespace Telrovik.Utils.Linq
{
    /// <summary>
    /// Ersetzt einen Parameter durch einen Ausdruck. Wurde ein Member am Interface deklariert,
    /// wird der gleichnamige Member am Typ des Ersatzes gelesen.
    /// </summary>
    public class ParameterReplacerVisitor : ExpressionVisitor
    {
        private readonly ParameterExpression parameter;
        private readonly Expression replacement;

        public ParameterReplacerVisitor(ParameterExpression parameter, Expression replacement)
        {
            this.parameter = parameter;
            this.replacement = replacement;
        }

        protected override Expression VisitParameter(ParameterExpression node)
            => node == parameter ? replacement : base.VisitParameter(node);

        protected override Expression VisitMember(MemberExpression node)
        {
            var expression = Visit(node.Expression);
            if (expression != node.Expression && node.Member.DeclaringType.IsInterface)
                return expression.Property(node.Member.Name);
            return node.Update(expression);
        }
    }
}
