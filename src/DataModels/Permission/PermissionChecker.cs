/*
 * Extension methods that answer whether a person is allowed, denied or has full access on a
 * Kostenstelle, Kostenart, Kostenträger or Projekt, either directly or through an object that
 * references one. Every answer comes from private helpers reading the entity's AccessControlList:
 * a personal entry not set to Deny or membership in a listed group allows, a personal Deny entry
 * denies, and a required extended-permission flag gives full access. For Kostenstelle,
 * Kostenträger and Projekt, being Verantwortlicher or Stellvertreter also allows and cancels a
 * deny, except in the plain IsKostenstelleAllowed, IsKostenträgerAllowed and IsProjektAllowed
 * checks; the Kostenart methods never consider responsibility.
 */
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using System.Linq;

namespace Telrovik.DataModels.Controlling.Common
{
    public static class PermissionChecker
    {
        #region Kostenstelle
        public static bool IsKostenstelleAllowed(this IHasKostenstelle obj, Person person, bool checkIsDenied = false)
        {
            // ACL only: a Verantwortlicher or Stellvertreter without an entry gets false here,
            // unlike IsKostenstelleAllowedOrResponsible.
            return obj.Kostenstelle.InternalIsAllowed(person, checkIsDenied);
        }

        public static bool IsKostenstelleAllowedOrResponsible(this IHasKostenstelle obj, Person person, bool checkIsDenied = false)
        {
            return obj.Kostenstelle.IsAllowedOrResponsible(person, checkIsDenied);
        }

        /// <summary>
        /// Responsibility, or the ErweiterterZugriff flag on a personal or group entry, grants full
        /// access.
        /// </summary>
        public static bool HasKostenstelleVollzugriff(this IHasKostenstelle obj, Person person)
        {
            return obj.Kostenstelle.HasVollzugriffOrIsReponsible(person);
        }

        public static bool HasVollzugriffOrResponsible(this Kostenstelle obj, Person person)
        {
            return obj.HasVollzugriffOrIsReponsible(person);
        }

        public static bool IsKostenstelleDenied(this IHasKostenstelle obj, Person person)
        {
            return obj.Kostenstelle.InternalIsDenied(person);
        }

        /// <summary>
        /// Despite the name this includes responsibility, so it equals
        /// IsKostenstelleAllowedOrResponsible; the Kostenträger and Projekt overloads behave the
        /// same way.
        /// </summary>
        public static bool IsAllowed(this Kostenstelle obj, Person person, bool checkIsDenied)
        {
            return obj.IsAllowedOrResponsible(person, checkIsDenied);
        }

        public static bool IsDenied(this Kostenstelle obj, Person person)
        {
            return obj.InternalIsDenied(person);
        }
        #endregion

        #region Kostenart
        public static bool IsKostenartAllowed(this IHasKostenart obj, Person person, bool checkIsDenied = false)
        {
            return obj.Kostenart.InternalIsAllowed(person, checkIsDenied);
        }

        public static bool HasKostenartVollzugriff(this IHasKostenart obj, Person person)
        {
            // Full access on a Kostenart needs the Vollzugriff flag; responsibility does not
            // count.
            return ((IAccessListControlled)obj.Kostenart).HasVollzugriff(person);
        }

        public static bool IsKostenartDenied(this IHasKostenart obj, Person person)
        {
            return ((IAccessListControlled)obj.Kostenart).IsDenied(person);
        }

        public static bool HasVollzugriff(this Kostenart obj, Person person)
        {
            // The cast selects the private IAccessListControlled overload; without it
            // obj.HasVollzugriff would bind to this more specific Kostenart method and recurse.
            return ((IAccessListControlled)obj).HasVollzugriff(person);
        }

        public static bool IsAllowed(this Kostenart obj, Person person, bool checkIsDenied)
        {
            return obj.InternalIsAllowed(person, checkIsDenied);
        }

        public static bool IsDenied(this Kostenart obj, Person person)
        {
            // The cast is needed for the same reason as in HasVollzugriff above.
            return ((IAccessListControlled)obj).IsDenied(person);
        }
        #endregion

        #region Kostenträger
        public static bool IsKostenträgerAllowed(this IHasKostenträger obj, Person person, bool checkIsDenied = false)
        {
            return obj.Kostenträger.InternalIsAllowed(person, checkIsDenied);
        }

        public static bool IsKostenträgerAllowedOrResponsible(this IHasKostenträger obj, Person person, bool checkIsDenied = false)
        {
            return obj.Kostenträger.IsAllowedOrResponsible(person, checkIsDenied);
        }

        public static bool HasKostenträgerVollzugriff(this IHasKostenträger obj, Person person)
        {
            return obj.Kostenträger.HasVollzugriffOrIsReponsible(person);
        }

        public static bool IsKostenträgerDenied(this IHasKostenträger obj, Person person)
        {
            return obj.Kostenträger.InternalIsDenied(person);
        }

        public static bool IsAllowed(this Kostenträger obj, Person person, bool checkIsDenied)
        {
            return obj.IsAllowedOrResponsible(person, checkIsDenied);
        }

        public static bool IsDenied(this Kostenträger obj, Person person)
        {
            return obj.InternalIsDenied(person);
        }
        #endregion

        #region Projekt
        public static bool IsProjektAllowed(this IHasProjekt obj, Person person, bool checkIsDenied = false)
        {
            return obj.Projekt.InternalIsAllowed(person, checkIsDenied);
        }

        public static bool IsProjektAllowedOrResponsible(this IHasProjekt obj, Person person, bool checkIsDenied = false)
        {
            return obj.Projekt.IsAllowedOrResponsible(person, checkIsDenied);
        }

        public static bool HasProjektVollzugriff(this IHasProjekt obj, Person person)
        {
            return obj.Projekt.HasVollzugriffOrIsReponsible(person);
        }

        public static bool IsProjektDenied(this IHasProjekt obj, Person person)
        {
            return obj.Projekt.InternalIsDenied(person);
        }

        public static bool IsAllowed(this Projekt obj, Person person, bool checkIsDenied)
        {
            return obj.IsAllowedOrResponsible(person, checkIsDenied);
        }

        public static bool IsDenied(this Projekt obj, Person person)
        {
            return obj.InternalIsDenied(person);
        }
        #endregion

        /// <summary>
        /// Checks Kostenart, Kostenstelle, Kostenträger and Projekt in that order and returns true
        /// at the first deny. A missing Kostenträger or Projekt is skipped, but an object
        /// implementing IHasKostenart or IHasKostenstelle must have that reference set, since it is
        /// dereferenced. Example: a person with a Deny entry on the Projekt who is also its
        /// Stellvertreter is not denied there, so the result depends on the other references.
        /// </summary>
        public static bool IsAnyDenied(this Base.Minimal obj, Person person)
        {
            if (obj is IHasKostenart k && k.IsKostenartDenied(person))
                return true;
            if (obj is IHasKostenstelle s && s.IsKostenstelleDenied(person))
                return true;
            if (obj is IHasKostenträger kt && kt.Kostenträger != null && kt.IsKostenträgerDenied(person))
                return true;
            if (obj is IHasProjekt p && p.Projekt != null && p.IsProjektDenied(person))
                return true;

            return false;
        }


        #region Internal methods
        /// <summary>
        /// Evaluates whether or not the given entity and person have a valid relationship so that the function can be applied.
        /// </summary>
        private static bool InternalIsAllowed(this IAccessListControlled obj, Person person, bool checkIsDenied)
        {
            // No ACL means not allowed. With checkIsDenied a personal Deny entry wins over group
            // membership; without it, membership in any listed group still allows a person whose
            // own entry is Deny, since the group clause ignores personal entries.
            var acl = obj.AccessControlList;
            if (acl != null)
            {
                if (checkIsDenied && acl.IsPersonDenied(person))
                    return false;

                return (acl.Persons != null && acl.Persons.Any(p => p.PrincipalId == person.Id && p.Permission != PermissionAccess.Deny))
                    || (acl.Groups != null && acl.Groups.Any(g => g.Intermediates.Any(x => x.PersonId == person.Id)));
            }
            return false;
        }

        private static bool IsAllowedOrResponsible<T>(this T obj, Person person, bool checkIsDenied)
            where T : IAccessListControlled, IResponsible
        {
            // Responsibility is checked before the ACL, so a Verantwortlicher or Stellvertreter is
            // allowed even with a Deny entry and checkIsDenied set.
            if (obj.IsResponsible(person))
                return true;
            return obj.InternalIsAllowed(person, checkIsDenied);
        }

        /// <summary>
        /// Evaluates whether or not the given entity and person explicitly have a denied permission to the entity.
        /// </summary>
        private static bool IsDenied(this IAccessListControlled obj, Person person)
        {
            // No ACL means nothing is denied.
            var acl = obj.AccessControlList;
            if (acl == null)
                return false;

            return acl.IsPersonDenied(person);
        }

        /// <summary>
        /// Evaluates whether or not the given entity and person have a valid relationship to the entity with ErweiterterZugriff (Vollzugriff for a Kostenart) as permission.
        /// </summary>
        private static bool HasVollzugriff(this IAccessListControlled obj, Person person)
        {
            var acl = obj.AccessControlList;
            if (acl == null)
                return false;

            // Kostenart needs Vollzugriff, every other entity ErweiterterZugriff. HasFlag is true
            // when all bits of the required flag are set, and the entry's Deny or allow state is
            // not consulted, so a Deny entry carrying the flag still counts.
            var requiredPermission = (obj is Kostenart) ? ExtendedPermission.Vollzugriff : ExtendedPermission.ErweiterterZugriff;
            var pVollzugriff = acl.Persons != null
                && acl.Persons.Any(p => p.PrincipalId == person.Id && p.ExtendedPermissions.HasFlag(requiredPermission));
            // For groups the flag is read from the person's own row in Intermediates, not from the
            // group entry.
            var gVollzugriff = acl.Groups != null
                && acl.Groups.Any(g => g.Intermediates.Any(x => x.PersonId == person.Id && x.ExtendedPermissions.HasFlag(requiredPermission)));

            return (pVollzugriff || gVollzugriff);
        }

        private static bool HasVollzugriffOrIsReponsible<T>(this T obj, Person person)
            where T : IAccessListControlled, IResponsible
        {
            if (obj.IsResponsible(person))
                return true;

            return obj.HasVollzugriff(person);
        }

        private static bool InternalIsDenied<T>(this T obj, Person person)
            where T : IAccessListControlled, IResponsible
        {
            // Responsibility cancels any Deny entry.
            if (obj.IsResponsible(person))
                return false;

            return obj.IsDenied(person);
        }

        private static bool IsResponsible(this IResponsible obj, Person person)
        {
            // Matches by Id, not by reference; either the Verantwortlicher or the Stellvertreter
            // suffices.
            return obj.Verantwortlicher?.Id == person.Id || obj.Stellvertreter?.Id == person.Id;
        }

        private static bool IsPersonDenied(this AccessControlList acl, Person person)
        {
            // Only personal entries can deny; group entries are never treated as a deny.
            return acl.Persons != null && acl.Persons.Any(p => p.PrincipalId == person.Id && p.Permission == PermissionAccess.Deny);
        }
        #endregion
    }
}
