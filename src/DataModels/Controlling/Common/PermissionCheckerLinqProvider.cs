using Telrovik.DataModels.Business;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using Telrovik.Utils;
using Telrovik.Utils.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Telrovik.DataModels.Controlling.Common
{
	/// <summary>
	/// Eine <see cref="ExpressionVisitor"/>-Implementierung, die ein reflection-basiertes <see cref="PermissionChecker"/>-Call
	/// in einen LINQ-Ausdruck umwandeln kann, der für LINQ-Abfragen in LESS-Modus verwendet werden kann.
	/// </summary>
	public class PermissionCheckerLinqProvider : ExpressionVisitor
	{
		/// <summary>
		/// Steht stellvertretend für die Personen-ID des aktuellen Benutzers. Wird später durch die aktuelle Benutzer-ID ersetzt.
		/// Die -Zahl wurde zufällig gewählt und wird von der DB höchstwahrscheinlich nicht mit IDs kollidieren.
		/// </summary>
		private const int personIdPlaceholder = -84720264;

		/// <inheritdoc />
		protected override Expression VisitMethodCall(MethodCallExpression node)
		{
			// Only static calls declared on PermissionChecker are rewritten; every other call is
			// visited normally. An unlisted PermissionChecker method name reaches the default arm
			// and throws, so a new checker method must be mapped here before it can appear in a
			// query.
			if (node.Object == null && node.Method.ReflectedType == typeof(PermissionChecker))
			{
				// The built expression replaces the whole call and is not visited again by this
				// visitor, so PermissionChecker calls nested inside its arguments are not
				// rewritten.
				return (node.Method.Name switch
				{
					nameof(PermissionChecker.IsKostenartAllowed)				=> VisitIsAllowed(node, nameof(IHasKostenart.Kostenart)),
					nameof(PermissionChecker.HasKostenartVollzugriff)			=> VisitHasVollzugriff(node, nameof(IHasKostenart.Kostenart), false),
					nameof(PermissionChecker.IsKostenartDenied)					=> VisitIsDenied(node, nameof(IHasKostenart.Kostenart), false),
					nameof(PermissionChecker.IsKostenstelleAllowed)				=> VisitIsAllowed(node, nameof(IHasKostenstelle.Kostenstelle)),
					nameof(PermissionChecker.IsKostenstelleAllowedOrResponsible)=> VisitIsAllowedOrResponsible<Kostenstelle>(node, nameof(IHasKostenstelle.Kostenstelle)),
					nameof(PermissionChecker.HasKostenstelleVollzugriff)		=> VisitHasVollzugriff(node, nameof(IHasKostenstelle.Kostenstelle), false),
					nameof(PermissionChecker.IsKostenstelleDenied)				=> VisitIsDenied(node, nameof(IHasKostenstelle.Kostenstelle), false),
					nameof(PermissionChecker.IsKostenträgerAllowed)				=> VisitIsAllowed(node, nameof(IHasKostenträger.Kostenträger)),
					nameof(PermissionChecker.HasKostenträgerVollzugriff)		=> VisitHasVollzugriff(node, nameof(IHasKostenträger.Kostenträger), true),
					nameof(PermissionChecker.IsKostenträgerAllowedOrResponsible)=> VisitIsAllowedOrResponsible<Kostenträger>(node, nameof(IHasKostenträger.Kostenträger)),
					nameof(PermissionChecker.IsKostenträgerDenied)				=> VisitIsDenied(node, nameof(IHasKostenträger.Kostenträger), true),
					nameof(PermissionChecker.IsProjektAllowed)					=> VisitIsAllowed(node, nameof(IHasProjekt.Projekt)),
					nameof(PermissionChecker.HasProjektVollzugriff)				=> VisitHasVollzugriff(node, nameof(IHasProjekt.Projekt), true),
					nameof(PermissionChecker.IsProjektAllowedOrResponsible)		=> VisitIsAllowedOrResponsible<Projekt>(node, nameof(IHasProjekt.Projekt)),
					nameof(PermissionChecker.IsProjektDenied)					=> VisitIsDenied(node, nameof(IHasProjekt.Projekt), true),
					nameof(PermissionChecker.IsAnyDenied)						=> VisitAnyIsDenied(node),
					nameof(PermissionChecker.IsAllowed)							=> node.Method.GetParameters().First().ParameterType switch
					{
						var type when type == typeof(Kostenart)						=> VisitIsAllowed(node),
						var type when type == typeof(Kostenstelle)					=> VisitIsAllowedOrResponsible<Kostenstelle>(node),
						var type when type == typeof(Kostenträger)					=> VisitIsAllowedOrResponsible<Kostenträger>(node),
						var type when type == typeof(Projekt)						=> VisitIsAllowedOrResponsible<Projekt>(node),
						var type													=> throw new NotImplementedException($"Die Methode {node.Method.Name} kann für den Parametertyp {type.Name} nicht in einen LINQ-Ausdruck umgewandelt werden.")
					},
					nameof(PermissionChecker.IsDenied) => node.Method.GetParameters().First().ParameterType switch
					{
						var type when type == typeof(Kostenart) ||
							type == typeof(Kostenstelle)||
							type == typeof(Kostenträger)||
							type == typeof(Projekt)				=> VisitIsDenied(node),
						var type														=> throw new NotImplementedException($"Die Methode {node.Method.Name} kann für den Parametertyp {type.Name} nicht in einen LINQ-Ausdruck umgewandelt werden.")
					},
					nameof(PermissionChecker.HasVollzugriffOrResponsible)		=> VisitHasErweiterterZugriffOrIsResponsible(node, false),
					nameof(PermissionChecker.HasVollzugriff) => node.Arguments[0].Type switch
					{
						var type when type == typeof(Kostenart)	=> VisitKostenartHasVollzugriff(node),
						var type								=> throw new NotImplementedException($"Die Methode {node.Method.Name} kann für den Parametertyp {node.Method.GetParameters().First().ParameterType} nicht in einen LINQ-Ausdruck umgewandelt werden.")
					},
					_															=> throw new NotImplementedException($"Die Methode {node.Method.Name} kann nicht in einen LINQ-Ausdruck umgewandelt werden.")
				});
			}
			// Calls that are not static PermissionChecker calls are visited normally, so checker
			// calls inside them are still rewritten.
			return base.VisitMethodCall(node);
		}

		/// <summary>
		/// Returns an expression that will evaluate whether the current person is allowed for the object represented by the property 
		/// <paramref name="propertyName"/> on the passed expression <paramref name="node.Arguments[0]"/>.
		/// </summary>
		/// <param name="node">Die ursprünglich besuchte Knote. Das erste Argument muss ein IHasKostenart, IHasKostenstelle etc. sein.</param>
		/// <param name="propertyName">Der PropertyName der AccessList im aktuellen Objekt.</param>
		/// <returns></returns>
		private static Expression VisitIsAllowed(MethodCallExpression node, string? propertyName = null)
		{
			// Argument layout shared by all checker calls: 0 is the checked object, 1 is the
			// person and 2 is the checkDenied flag.
			var inputExpression = node.Arguments[0];
			var rowExpression = node.Arguments[1];
			// checkDenied selects which expression shape is built at translation time, so it
			// cannot be a per-row value. Only a ConstantExpression is accepted.
			if(node.Arguments[2] is not ConstantExpression checkDeniedExpression)
			{
				throw new InvalidOperationException("Der checkDenied-Parameter muss mit einer Konstante aufgerufen werden.");
			}
			// A null constant here makes the unboxing cast throw.
			bool checkDenied = (bool)checkDeniedExpression.Value;
			if(!string.IsNullOrEmpty(propertyName))
			{
				// With a property name, the check targets the referenced object (e.g. its
				// Kostenart) instead of the argument itself.
				inputExpression = inputExpression.Property(propertyName);
			}
			var expression = GetIsAllowedExpression(inputExpression, checkDenied);
			return new ReplacePlaceholderVisitor(rowExpression).Visit(expression);
		}

		/// <summary>
		/// Returns an expression that will evaluate whether the current person is denied the object represented by the passed
		/// expression <paramref name="node.Arguments[0]"/>.
		/// </summary>
		/// <param name="node">Die ursprünglich besuchte Knote. Das erste Argument muss eine Kostenart, Kostenstelle etc. sein.</param>
		/// <returns></returns>
		private static Expression VisitIsDenied(MethodCallExpression node)
		{
			var inputExpression = node.Arguments[0];
			var rowExpression = node.Arguments[1];
			var expression = GetIsDeniedExpression(inputExpression);
			return new ReplacePlaceholderVisitor(rowExpression).Visit(expression);
		}

		/// <summary>
		/// Like VisitIsAllowed, but a responsible person or deputy is also allowed.
		/// </summary>
		private static Expression VisitIsAllowedOrResponsible<T>(MethodCallExpression node, string? propertyName = null) where T: IAccessListControlled, IResponsible
		{
			var inputExpression = node.Arguments[0];
			var rowExpression = node.Arguments[1];
			if (node.Arguments[2] is not ConstantExpression checkDeniedExpression)
			{
				throw new InvalidOperationException("Der checkDenied-Parameter muss mit einer Konstante aufgerufen werden.");
			}
			bool checkDenied = (bool)checkDeniedExpression.Value;
			if(!string.IsNullOrEmpty(propertyName))
			{
				inputExpression = inputExpression.Property(propertyName);
			}
			var expression = GetIsAllowedOrResponsibleExpression<T>(inputExpression, checkDenied);
			return new ReplacePlaceholderVisitor(rowExpression).Visit(expression);
		}

		/// <summary>
		/// Returns an expression that evaluates whether the current person is allowed for the object represented by the <paramref name="input"/> expression.
		/// </summary>
		private static Expression GetIsAllowedExpression(Expression input, bool withDenied)
		{
			Expression<Func<AccessControlList?, bool>> checkExpr;
			if(withDenied)
			{
				// A direct person entry counts only if its Permission does not carry all Deny
				// bits. Group membership counts regardless of any deny entry.
				checkExpr = acl => acl != null
					&& (acl.Persons.Any(x => x.PrincipalId == personIdPlaceholder && (x.Permission & PermissionAccess.Deny) != PermissionAccess.Deny)
					|| acl.Groups.Any(g => g.Intermediates.Any(x => x.PersonId == personIdPlaceholder)));
			}
			else
			{
				// Any person entry counts, including one that denies.
				checkExpr = acl => acl != null
					&& (acl.Persons.Any(x => x.PrincipalId == personIdPlaceholder)
					|| acl.Groups.Any(g => g.Intermediates.Any(x => x.PersonId == personIdPlaceholder)));
			}
			var accessControlList = input.Property(nameof(IAccessListControlled.AccessControlList));
			// Inlining the lambda body in place of its parameter leaves plain member access on the
			// row, which a query provider can translate, instead of an invocation of a lambda.
			return new ParameterReplacerVisitor(checkExpr.Parameters.Single(), accessControlList).Visit(checkExpr.Body);
		}

		/// <summary>
		/// Returns an expression that evaluates whether the current person is allowed or responsible for the object represented 
		/// by the <paramref name="input"/> expression.
		/// </summary>
		private static Expression GetIsAllowedOrResponsibleExpression<T>(Expression input, bool withDenied) where T: IAccessListControlled, IResponsible
		{
			var isAllowedExpression = GetIsAllowedExpression(input, withDenied);
			var isResponsibleExpression = Expression.Equal(Expression.Property(input, nameof(IResponsible.VerantwortlicherId)), Expression.Constant(personIdPlaceholder));
			// StellvertreterId is int?, so the placeholder is converted to int? to give
			// Expression.Equal matching operand types.
			var isDeputyExpression = Expression.Equal(Expression.Property(input, nameof(IResponsible.StellvertreterId)), Expression.Convert(Expression.Constant(personIdPlaceholder), typeof(int?)));
			// The responsible and deputy checks come first, so the access list is evaluated only
			// when neither matches.
			return Expression.OrElse(Expression.OrElse(isResponsibleExpression, isDeputyExpression), isAllowedExpression);
		}

		/// <summary>
		/// Gibt einen Ausdruck zurück, der überprüft, ob der Benutzer für die Eigenschaft <paramref name="propertyName"/>
		/// (in <paramref name="node.Arguments[0]"/>) einen Erweiterten Zugriff hat.
		/// </summary>
		/// <param name="node">Die ursprünglich besuchte Knote. Das erste Argument muss ein IHasKostenart, IHasKostenstelle etc. sein.</param>
		/// <param name="propertyName">Der PropertyName der AccessList im aktuellen Objekt.</param>
		/// <param name="isNullable">Gibt an ob das Objekt für das das geprüft werden soll null sein kann.</param>
		private static Expression VisitHasVollzugriff(MethodCallExpression node, string propertyName, bool isNullable)
		{
			var input = node.Arguments[0];
			var rowExpression = node.Arguments[1];
			var accessList = input.Property(propertyName);
			// A Kostenart needs Vollzugriff; every other property name needs ErweiterterZugriff.
			var permissionType = GetExtendedPermissionType(propertyName);
			var expression = GetHasVollzugriffExpression(accessList, permissionType);
			// The responsible shortcut is added only when the referenced object's type implements
			// IResponsible.
			if (AssemblyUtils.Implements<IResponsible>(accessList.Type))
			{
				var isResponsibleExpression = GetIsResponsibleExpression(accessList);
				expression = Expression.OrElse(isResponsibleExpression, expression);
			}
			if(isNullable)
			{
				// The null check wraps the whole expression last, so AndAlso tests for null before
				// any member of the object is accessed. The typed null constant keeps both
				// operands of NotEqual the same type.
				var nullCheck = Expression.NotEqual(accessList, Expression.Constant(null, accessList.Type));
				expression = Expression.AndAlso(nullCheck, expression);
			}
			return new ReplacePlaceholderVisitor(rowExpression).Visit(expression);
		}

		/// <summary>
		/// Gibt einen Ausdruck zurück, der überprüft, ob der Benutzer für die Kostenart in <paramref name="node.Arguments[0]"/> einen Vollzugriff hat.
		/// </summary>
		/// <param name="node">Die ursprünglich besuchte Knote. Das erste Argument muss ein IHasKostenart, IHasKostenstelle etc. sein.</param>
		private static Expression VisitKostenartHasVollzugriff(MethodCallExpression node)
		{
			var input = node.Arguments[0];
			var rowExpression = node.Arguments[1];
			// Here the argument itself is the Kostenart carrying the AccessControlList, so no
			// property is taken from it.
			var expression = GetHasVollzugriffExpression(input, ExtendedPermission.Vollzugriff);
			return new ReplacePlaceholderVisitor(rowExpression).Visit(expression);
		}

		/// <summary>
		/// Gibt einen Ausdruck zurück, der überprüft, ob der Benutzer für das Objekt <paramref name="node.Arguments[0]"/> einen Erweiterten Zugriff hat.
		/// </summary>
		/// <param name="node">Die ursprünglich besuchte Knote. Das erste Argument muss ein IResponsible und IAccessListControlled sein.</param>
		/// <param name="isNullable">Gibt an ob das Objekt null sein kann.</param>
		private static Expression VisitHasErweiterterZugriffOrIsResponsible(MethodCallExpression node, bool isNullable)
		{
			var input = node.Arguments[0];
			var rowExpression = node.Arguments[1];
			// Responsibility is tested before ErweiterterZugriff, so the access list is evaluated
			// only for non-responsible persons.
			var expression = Expression.OrElse(GetIsResponsibleExpression(input), GetHasVollzugriffExpression(input, ExtendedPermission.ErweiterterZugriff));
			if (isNullable)
			{
				var nullCheck = Expression.NotEqual(input, Expression.Constant(null, input.Type));
				expression = Expression.AndAlso(nullCheck, expression);
			}
			return new ReplacePlaceholderVisitor(rowExpression).Visit(expression);
		}

		/// <summary>
		/// Returns the extended permission type which should be checked for the object given by its property name.
		/// </summary>
		/// <returns></returns>
		private static ExtendedPermission GetExtendedPermissionType(string propertyName) => propertyName switch
		{
			nameof(IHasKostenart.Kostenart) => ExtendedPermission.Vollzugriff,
			_ => ExtendedPermission.ErweiterterZugriff
		};

		private static Expression GetHasVollzugriffExpression(Expression input, ExtendedPermission permission)
		{
			// (flags & permission) == permission requires every bit of permission to be set; a
			// subset of the bits is not enough. permission is captured from the parameter, so it
			// reaches the query as a closure member, not as a constant.
			Expression<Func<AccessControlList?, bool>> checkExpr = acl => acl != null
			&& (acl.Persons.Any(x => x.PrincipalId == personIdPlaceholder && (x.ExtendedPermissions & permission) == permission)
			|| acl.Groups.Any(g => g.Intermediates.Any(i => i.PersonId == personIdPlaceholder && (i.ExtendedPermissions & permission) == permission)));
			var accessControlList = input.Property(nameof(IAccessListControlled.AccessControlList));
			return new ParameterReplacerVisitor(checkExpr.Parameters.Single(), accessControlList).Visit(checkExpr.Body);
		}

		/// <summary>
		/// Returns an expression that evaluates whether the current person is denied the object represented by the property
		/// <paramref name="propertyName"/> on the expression <paramref name="node.Arguments[0]"/>.
		/// </summary>
		/// <param name="node">Die ursprünglich besuchte Knote. Das erste Argument muss ein IHasKostenart, IHasKostenstelle etc. sein.</param>
		/// <param name="propertyName">Der PropertyName der AccessList im aktuellen Objekt.</param>
		private static Expression VisitIsDenied(MethodCallExpression node, string propertyName, bool isNullable)
		{
			var input = node.Arguments[0];
			var rowExpression = node.Arguments[1];
			var accessList = input.Property(propertyName);
			var expression = GetIsDeniedExpression(accessList);
			if (AssemblyUtils.Implements<IResponsible>(accessList.Type))
			{
				// A responsible person or deputy never counts as denied, even with a Deny entry.
				expression = Expression.AndAlso(Expression.Not(GetIsResponsibleExpression(accessList)), expression);
			}
			if (isNullable)
			{
				var nullCheck = Expression.NotEqual(accessList, Expression.Constant(null, accessList.Type));
				expression = Expression.AndAlso(nullCheck, expression);
			}
			return new ReplacePlaceholderVisitor(rowExpression).Visit(expression);
		}

		/// <summary>
		/// Returns an expression that is true when the person is denied any of the controlled
		/// objects the input type references. The object types are determined from the interfaces
		/// implemented by the argument's static type.
		/// </summary>
		private static Expression VisitAnyIsDenied(MethodCallExpression node)
		{
			var input = node.Arguments[0];
			var rowExpression = node.Arguments[1];
			var expressions = new List<Expression>();

			void AddExpression(string propertyName, bool isNullable)
			{
				var accessControl = input.Property(propertyName);
				var isResponsible = GetIsResponsibleExpression(accessControl);
				var isDenied = GetIsDeniedExpression(accessControl);
				var expression = Expression.AndAlso(Expression.Not(isResponsible), isDenied);
				if(isNullable)
				{
					var nullCheck = Expression.NotEqual(accessControl, Expression.Constant(null, accessControl.Type));
					expression = Expression.AndAlso(nullCheck, expression);
				}
				expressions.Add(expression);
			}

			//IHasKostenart can always be added as the permission is always in the table
			if (AssemblyUtils.Implements<IHasKostenart>(input.Type))
			{
				// A Kostenart gets neither a responsible exception nor a null check.
				expressions.Add(GetIsDeniedExpression(input.Property(nameof(IHasKostenart.Kostenart))));
			}
			if (AssemblyUtils.Implements<IHasKostenstelle>(input.Type))
			{
				AddExpression(nameof(IHasKostenstelle.Kostenstelle), false);
			}
			if (AssemblyUtils.Implements<IHasKostenträger>(input.Type))
			{
				// Kostenträger and Projekt may be null; Kostenstelle is treated as always set.
				AddExpression(nameof(IHasKostenträger.Kostenträger), true);
			}
			if (AssemblyUtils.Implements<IHasProjekt>(input.Type))
			{
				AddExpression(nameof(IHasProjekt.Projekt), true);
			}
			// Aggregate without a seed throws InvalidOperationException when the list is empty,
			// i.e. when the input implements none of IHasKostenart, IHasKostenstelle,
			// IHasKostenträger or IHasProjekt.
			var completeExpression = expressions.Aggregate(Expression.OrElse);
			return new ReplacePlaceholderVisitor(rowExpression).Visit(completeExpression);
		}

		/// <summary>
		/// Returns an expression that evaluates whether the current person is responsible for the object represented by the <paramref name="input"/> expression.
		/// </summary>
		/// <returns></returns>
		private static Expression GetIsResponsibleExpression(Expression input)
		{
			// Because personIdPlaceholder is a const, the lambda holds it as a ConstantExpression,
			// which is the node ReplacePlaceholderVisitor looks for. A captured variable would
			// appear as a closure member access and would not be replaced.
			Expression<Func<IResponsible, bool>> isResponsibleExpr = obj => obj.VerantwortlicherId == personIdPlaceholder
				|| (obj.StellvertreterId != null && obj.StellvertreterId == personIdPlaceholder);
			return new ParameterReplacerVisitor(isResponsibleExpr.Parameters.Single(), input).Visit(isResponsibleExpr.Body);
		}

		/// <summary>
		/// Returns an expression that evaluates whether the current person is denied the object defined by the AccessControlList <paramref name="input"/>.
		/// </summary>
		private static Expression GetIsDeniedExpression(Expression input)
		{
			// Only an exact PermissionAccess.Deny on a person entry counts as denied. Combined
			// flags and group entries never count, unlike the bit test used in
			// GetIsAllowedExpression.
			Expression<Func<AccessControlList?, bool>> checkExpr = acl => acl != null
				&& acl.Persons.Any(x => x.PrincipalId == personIdPlaceholder && x.Permission == PermissionAccess.Deny);
			var accessControlList = input.Property(nameof(IAccessListControlled.AccessControlList));
			return new ParameterReplacerVisitor(checkExpr.Parameters.Single(), accessControlList).Visit(checkExpr.Body);
		}

		/// <summary>
		/// Ersetzt alle Instanzen der ConstExp <see cref="personIdPlaceholder"/> durch die übergebene <paramref name="personExpression"/>.
		/// Wenn <paramref name="personExpression"/> eine ConstantExpression ist kann direkt darauf zugegriffen werden.
		/// Ist <paramref name="personExpression"/> andersweitig umgewandelt, muss die ID durch Reflection bestimmt werden.
		/// </summary>
		private class ReplacePlaceholderVisitor : ExpressionVisitor
		{
			private readonly Expression personIdExpression;

			public ReplacePlaceholderVisitor(Expression personExpression)
			{
				if(personExpression is ConstantExpression constantExpression)
				{
					// With a constant Person, its Id is read once here, so the query carries a
					// plain int. A null Person in the constant throws at this point.
					personIdExpression = Expression.Constant(((Person)constantExpression.Value).Id);
				}
				else
				{
					// Otherwise the Id is read from the person expression inside the query itself.
					personIdExpression = personExpression.Property(nameof(Person.Id));
				}
			}

			protected override Expression VisitConstant(ConstantExpression node)
			{
				var value = node.Value;
				// Matches any boxed int constant equal to the placeholder, including one that is
				// really part of the query, which is why the placeholder value must not occur as
				// real data. Constants of other types, such as a long with the same value, never
				// match.
				if (value != null && value.Equals(personIdPlaceholder))
				{
					return personIdExpression;
				}
				return base.VisitConstant(node);
			}
		}
	}
}
