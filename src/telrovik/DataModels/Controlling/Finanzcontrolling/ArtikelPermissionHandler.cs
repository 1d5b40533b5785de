/*
 * Decides whether a person may change an Artikel by combining a role check with access rules on
 * the article's Kostenart, Kostenstelle and optional Kostenträger. GetRequiredPredicate states
 * those rules as an expression tree for filtering queries, while CheckObjectPermissions applies
 * the same rules to a loaded entity. IsWritable requires both the ZentralePlanung function and the
 * entity check. A person must pass all three rules, and within each rule any single grant is
 * enough.
 */
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
  class ArtikelPermissionHandler : IEntityPermissionHandler<Artikel> 
  {
    /// <summary>
    /// The three parenthesised groups are joined by AND and cover Kostenart, Kostenstelle and
    /// Kostenträger access in turn. A direct person entry counts only when its Permission lacks the
    /// Deny flag, whereas group membership counts without any flag test. An ErweiterterZugriff
    /// entry on the Kostenträger opens the Kostenstelle, and one on the Kostenstelle opens the
    /// Kostenträger.
    /// </summary>
    public Expression<Func<Artikel, bool>> GetRequiredPredicate(Person person)
      => entity => (entity.Kostenart.AccessControlList.Persons.Any(x => x.PrincipalId == person.Id && !((x.Permission & PermissionAccess.Deny) == PermissionAccess.Deny)) || entity.Kostenart.AccessControlList.Groups.Any(g => g.Intermediates.Any(x => x.PersonId == person.Id))) && (entity.Kostenstelle.VerantwortlicherId == person.Id || entity.Kostenstelle.StellvertreterId == person.Id || entity.Kostenstelle.AccessControlList.Persons.Any(x => x.PrincipalId == person.Id && !((x.Permission & PermissionAccess.Deny) == PermissionAccess.Deny)) || entity.Kostenträger != null && (entity.Kostenträger.AccessControlList.Persons.Any(x => x.PrincipalId == person.Id && (x.ExtendedPermissions & ExtendedPermission.ErweiterterZugriff) == ExtendedPermission.ErweiterterZugriff) || entity.Kostenträger.AccessControlList.Groups.Any(g => g.Intermediates.Any(x => x.PersonId == person.Id && (x.ExtendedPermissions & ExtendedPermission.ErweiterterZugriff) == ExtendedPermission.ErweiterterZugriff))) || entity.Kostenstelle.AccessControlList.Groups.Any(g => g.Intermediates.Any(x => x.PersonId == person.Id))) && (entity.Kostenträger == null || entity.Kostenträger.VerantwortlicherId == person.Id || entity.Kostenträger.StellvertreterId == person.Id || entity.Kostenträger.AccessControlList.Persons.Any(x => x.PrincipalId == person.Id && !((x.Permission & PermissionAccess.Deny) == PermissionAccess.Deny)) || entity.Kostenstelle.AccessControlList.Persons.Any(x => x.PrincipalId == person.Id && (x.ExtendedPermissions & ExtendedPermission.ErweiterterZugriff) == ExtendedPermission.ErweiterterZugriff) || entity.Kostenstelle.AccessControlList.Groups.Any(g => g.Intermediates.Any(x => x.PersonId == person.Id && (x.ExtendedPermissions & ExtendedPermission.ErweiterterZugriff) == ExtendedPermission.ErweiterterZugriff)) || entity.Kostenträger.AccessControlList.Groups.Any(g => g.Intermediates.Any(x => x.PersonId == person.Id)));
    /// <summary>
    /// Each test ends in != true or == true, so a null access list or member list counts as no
    /// grant. Example: a person who is in a Kostenart group, is Verantwortlicher of the
    /// Kostenstelle and holds ErweiterterZugriff in the Kostenstelle's person list passes all three
    /// checks, even with no entry on the Kostenträger.
    /// </summary>
    protected bool CheckObjectPermissions(Artikel entity, Person person)
    {
      if (entity.Kostenart.AccessControlList?.Persons?.Any(x => (x.PrincipalId == person.Id) && !x.Permission.HasFlag(PermissionAccess.Deny)) != true && entity.Kostenart.AccessControlList?.Groups?.Any(g => g.Intermediates.Any(x => (x.PersonId == person.Id))) != true)
      {
        return false;
      }

      // The inner fallbacks run only when the person is not the responsible person or the deputy
      // and has no direct entry without Deny on the Kostenstelle.
      if (entity.Kostenstelle.VerantwortlicherId != person.Id && entity.Kostenstelle.StellvertreterId != person.Id && entity.Kostenstelle.AccessControlList?.Persons?.Any(x => ((x.PrincipalId == person.Id) && !x.Permission.HasFlag(PermissionAccess.Deny))) != true)
      {
        if (!(entity.Kostenträger?.AccessControlList?.Persons?.Any(x => ((x.PrincipalId == person.Id) && x.ExtendedPermissions.HasFlag(ExtendedPermission.ErweiterterZugriff))) == true)
          && !(entity.Kostenträger?.AccessControlList?.Groups?.Any(g => g.Intermediates.Any(x => ((x.PersonId == person.Id) && x.ExtendedPermissions.HasFlag(ExtendedPermission.ErweiterterZugriff)))) == true)
          && entity.Kostenstelle.AccessControlList?.Groups?.Any(g => g.Intermediates.Any(x => x.PersonId == person.Id)) != true)
        {
          return false;
        }
      }

      // This check is skipped when no Kostenträger is set, so such articles need only the first
      // two checks.
      if (entity.Kostenträger != null && entity.Kostenträger.VerantwortlicherId != person.Id && entity.Kostenträger.StellvertreterId != person.Id && entity.Kostenträger.AccessControlList?.Persons?.Any(x => ((x.PrincipalId == person.Id) && !x.Permission.HasFlag(PermissionAccess.Deny))) != true)
      {
        if (entity.Kostenstelle.AccessControlList?.Persons?.Any(x => ((x.PrincipalId == person.Id) && x.ExtendedPermissions.HasFlag(ExtendedPermission.ErweiterterZugriff))) != true
          && !(entity.Kostenstelle.AccessControlList?.Groups?.Any(g => g.Intermediates.Any(x => ((x.PersonId == person.Id) && x.ExtendedPermissions.HasFlag(ExtendedPermission.ErweiterterZugriff)))) == true)
          && !(entity.Kostenträger.AccessControlList?.Groups?.Any(g => g.Intermediates.Any(x => ((x.PersonId == person.Id)))) == true))
      {
        return false;
      }
      }

      return true;
    }

    /// <summary>
    /// Takes no entity, so creation depends only on the ZentralePlanung function.
    /// </summary>
    public bool CanCreate(Person person)
      => person.SatisfiesFunction(Shared.Functions.ControllingFunctions.ZentralePlanung);

    public bool IsWritable(Artikel entity, Person person) 
      => person.SatisfiesFunction(Shared.Functions.ControllingFunctions.ZentralePlanung)
        && CheckObjectPermissions(entity, person);

    /// <summary>
    /// The cast throws InvalidCastException for anything other than an Artikel.
    /// </summary>
    public bool IsWritable(object entity, Person person) 
      => this.IsWritable((Artikel)entity, person);
        
    public Expression<Func<Artikel, bool>> GetPredicate(Person person)
      => null;
  }
}
