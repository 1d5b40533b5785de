/*
 * Access rules for Rechnung built on AlwaysEntityPermissionHandler. CanCreate refuses everyone,
 * and both predicate methods return null. IsWritable refuses rejected Rechnungen. While a
 * Rückstellung deadline is still ahead, it limits editing to specific people or holders of the
 * edit-all function. The static helpers decide each Aufteilung from PermissionChecker results for
 * Kostenart, Kostenstelle, Kostenträger and Projekt.
 */
using Telrovik.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Rechnung;
using Telrovik.DataModels.Staff;
using static Telrovik.Shared.Functions;

namespace Telrovik.DataModels.Rechnung
{
    public class RechnungPermissionHandler : AlwaysEntityPermissionHandler<Rechnung>
    {
        public override bool CanCreate(Person person)
        {
            return false;
        }

        public override Expression<Func<Rechnung, bool>> GetPredicate(Person person)
        {
            return null;
        }

        public override Expression<Func<Rechnung, bool>> GetRequiredPredicate(Person person)
        {
            return null;
        }

        public static bool IsAnyAufteilungPermissioned(IEnumerable<Aufteilung> source, Person person)
        {
            // On an empty source Any returns false, so a Rechnung without Aufteilungen grants
            // nothing here.
            return source.Any(a => IsAufteilungPermissioned(a, person));
        }

        public static bool AreAllAufteilungenPermissioned(IEnumerable<Aufteilung> source, Person person)
        {
            // On an empty source All returns true, so every person passes for a Rechnung without
            // Aufteilungen.
            return source.All(a => IsAufteilungPermissioned(a, person));
        }

        /// <summary>
        /// Order matters: any denial wins first, full Kostenart access then grants, and a Kostenart
        /// that is not allowed refuses. Otherwise any one of these is enough: full Kostenstelle
        /// access, full access to a set Kostenträger, full access to a set Projekt, or an allowed
        /// Kostenstelle. The last option also needs at least one Kostenträger or Projekt set, and
        /// each one that is set must be allowed. An allowed Kostenstelle with neither set fails.
        /// </summary>
        public static bool IsAufteilungPermissioned<T>(T aufteilung, Person person)
            where T : Base.Minimal, IHasKostenart, IHasKostenstelle, IHasKostenträger, IHasProjekt
        {
            if (PermissionChecker.IsAnyDenied(aufteilung, person))
            {
                return false;
            }

            if (PermissionChecker.HasKostenartVollzugriff(aufteilung, person))
            {
                return true;
            }

            if (!PermissionChecker.IsKostenartAllowed(aufteilung, person, false))
            {
                return false;
            }

            return PermissionChecker.HasKostenstelleVollzugriff(aufteilung, person)
                || aufteilung.Kostenträger != null && PermissionChecker.HasKostenträgerVollzugriff(aufteilung, person)
                || aufteilung.Projekt != null && PermissionChecker.HasProjektVollzugriff(aufteilung, person)
                || PermissionChecker.IsKostenstelleAllowed(aufteilung, person, false)
                    && (aufteilung.Kostenträger != null || aufteilung.Projekt != null)
                    && (aufteilung.Kostenträger == null || PermissionChecker.IsKostenträgerAllowed(aufteilung, person, false))
                    && (aufteilung.Projekt == null || PermissionChecker.IsProjektAllowed(aufteilung, person, false));
        }

        public override bool IsWritable(Rechnung entity, Person person)
        {
            if (entity.RejectedAt != null || entity.RejectedById != null)
            {
                return false;
            }

            // && binds before ||. The Rechnung is freely writable when no Rückstellung date or
            // person is recorded, or when the deadline is not in the future. A null
            // RückstellungFrist makes the comparison false, so it counts as past.
            if (entity.RückstellungDatum == null && entity.RückstellungPersonId == null
                || !(entity.RückstellungFrist > DateTime.Now))
            {
                return true;
            }

            // During an active Rückstellung, editing is refused unless the person is the
            // Verantwortlicher or the Rückstellung person. Otherwise the person needs
            // PermissionChecker's full access or responsibility on the Abteilung, or the edit-all
            // function.
            if (person.Id != entity.VerantwortlicherId && !(entity.Abteilung != null && PermissionChecker.HasVollzugriffOrResponsible(entity.Abteilung, person)) &&
                person.Id != entity.RückstellungPersonId && !person.SatisfiesFunction(RechnungseingangFunctions.AlleRechnungenAnzeigenFunctions.RechnungenStartenFunctions.AlleRechnungenBearbeiten))
            {
                return false;
            }

            return true;
        }
    }
}
