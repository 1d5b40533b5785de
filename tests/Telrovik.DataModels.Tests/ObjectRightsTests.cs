/*
 * Exercises object-level rights that come from access control lists. Each list holds person
 * entries with PermissionAccess and ExtendedPermission flags, group entries added through
 * Fixtures.AddGroupEntry, and a Kostenstelle also has a responsible person and a deputy. The tests
 * cover IsAllowed and IsDenied with and without the checkDenied flag, which extended flag counts
 * on which object type, how an entry's extended rights combine with group entries of the same
 * list, and when the ACL handler allows a list to be edited. All objects are built in memory.
 */
using System.Collections.Generic;
using System.Linq;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Example;
using Telrovik.DataModels.Permission;
using Xunit;
using static Telrovik.Shared.Functions;

namespace Telrovik.DataModels.Tests
{
    public class ObjectRightsTests
    {
        [Fact]
        public void AccessListsAdmitTheirPersonsToCostObjectsAndACLEdits()
        {
            var person = Fixtures.Person(1, StammdatenBearbeiten);
            var other = Fixtures.Person(2);
            var kostenträger = Fixtures.Kostenträger(Fixtures.Acl(Fixtures.Entry(person, PermissionAccess.Write, ExtendedPermission.ErweiterterZugriff)));
            // CreatePermissionHandler returns an untyped handler; the cast to the ACL interface
            // exposes CanEditACL.
            var handler = (IAccessControlListPermissionHandler<Kostenträger>)Datenserver.CreatePermissionHandler(typeof(Kostenträger));

            Assert.True(kostenträger.IsAllowed(person, true));
            Assert.False(kostenträger.IsAllowed(other, true));
            Assert.True(kostenträger.AccessControlList.Persons.Single().SatisfiesExtendedPermission(ExtendedPermission.ErweiterterZugriff));
            // CanEditACL returns a nullable bool: true for the listed person, null rather than
            // false for someone without an entry.
            Assert.True(handler.CanEditACL(kostenträger, person, null));
            Assert.Null(handler.CanEditACL(kostenträger, other, null));
        }

        [Fact]
        public void ResponsibleAndDeputyAreAllowedAndNeverDenied()
        {
            var verantwortlicher = Fixtures.Person(1);
            var stellvertreter = Fixtures.Person(2);
            var other = Fixtures.Person(3);
            // All three persons carry deny entries on the list itself.
            var kostenstelle = Fixtures.Kostenstelle(Fixtures.Acl(
                Fixtures.Entry(verantwortlicher, PermissionAccess.Deny), Fixtures.Entry(stellvertreter, PermissionAccess.Deny), Fixtures.Entry(other, PermissionAccess.Deny)));
            kostenstelle.Verantwortlicher = verantwortlicher;
            kostenstelle.Stellvertreter = stellvertreter;

            // Responsibility outranks the deny entries, so responsible person and deputy are
            // allowed, not denied and count for HasVollzugriffOrResponsible, while other's deny
            // still applies.
            foreach (var person in new[] { verantwortlicher, stellvertreter })
            {
                Assert.True(kostenstelle.IsAllowed(person, true));
                Assert.False(kostenstelle.IsDenied(person));
                Assert.True(kostenstelle.HasVollzugriffOrResponsible(person));
            }
            Assert.True(kostenstelle.IsDenied(other));
            Assert.False(kostenstelle.HasVollzugriffOrResponsible(other));
        }

        [Fact]
        public void DeniedEntryBlocksTheAccessListButNotAGroupUnlessDeniedIsChecked()
        {
            var person = Fixtures.Person(1);
            var kostenart = Fixtures.Kostenart(Fixtures.Acl(Fixtures.Entry(person, PermissionAccess.Deny)));

            // The person's only entry is a deny, so access fails even with checkDenied false.
            Assert.False(kostenart.IsAllowed(person, false));
            Assert.True(kostenart.IsDenied(person));
            // With a group entry added, access is granted while the deny is not checked; passing
            // true lets the person's deny win.
            Fixtures.AddGroupEntry(kostenart.AccessControlList, person);
            Assert.True(kostenart.IsAllowed(person, false));
            Assert.False(kostenart.IsAllowed(person, true));
        }

        [Fact]
        public void ExtendedAccessIsVollzugriffOnAKostenartAndErweiterterZugriffElsewhere()
        {
            var person = Fixtures.Person(1);
            // Each direct flag is the kind the object does not count: a Kostenart needs
            // Vollzugriff, while a Kostenstelle accepts ErweiterterZugriff.
            var kostenart = Fixtures.Kostenart(Fixtures.Acl(Fixtures.Entry(person, rights: ExtendedPermission.ErweiterterZugriff)));
            var kostenstelle = Fixtures.Kostenstelle(Fixtures.Acl(Fixtures.Entry(person, rights: ExtendedPermission.Vollzugriff)));

            Assert.False(kostenart.HasVollzugriff(person));
            Assert.False(kostenstelle.HasVollzugriffOrResponsible(person));
            Fixtures.AddGroupEntry(kostenart.AccessControlList, person, ExtendedPermission.Vollzugriff);
            Fixtures.AddGroupEntry(kostenstelle.AccessControlList, person, ExtendedPermission.ErweiterterZugriff);
            Assert.True(kostenart.HasVollzugriff(person));
            Assert.True(kostenstelle.HasVollzugriffOrResponsible(person));
        }

        [Fact]
        public void ExtendedPermissionOfAnEntryCountsOnlyItsOwnPersonsGroupsAndNoDenial()
        {
            var person = Fixtures.Person(1);
            var other = Fixtures.Person(2);
            var entry = Fixtures.Entry(person);
            var acl = Fixtures.Acl(entry);

            // A group entry that reaches only another person adds nothing to entry; only groups of
            // entry's own person count.
            Fixtures.AddGroupEntry(acl, other, ExtendedPermission.ErweiterterZugriff);
            Assert.False(entry.SatisfiesExtendedPermission(ExtendedPermission.ErweiterterZugriff));
            Fixtures.AddGroupEntry(acl, person, ExtendedPermission.ErweiterterZugriff);
            Assert.True(entry.SatisfiesExtendedPermission(ExtendedPermission.ErweiterterZugriff));
            // A denial on the entry cancels the flag from the group entry.
            entry.DeniedExtendedPermissions = ExtendedPermission.ErweiterterZugriff;
            Assert.False(entry.SatisfiesExtendedPermission(ExtendedPermission.ErweiterterZugriff));
            // An administrator as principal satisfies the permission despite that denial.
            entry.Principal = Fixtures.Person(1, Administration);
            Assert.True(entry.SatisfiesExtendedPermission(ExtendedPermission.ErweiterterZugriff));
        }

        [Fact]
        public void AccessListEditsKeepingTheEditorsOwnEntryAreAllowed()
        {
            var person = Fixtures.Person(1, StammdatenBearbeiten);
            var projekt = new Projekt { AccessControlList = Fixtures.Acl(Fixtures.Entry(person)) };
            var handler = (IAccessControlListPermissionHandler<Projekt>)Datenserver.CreatePermissionHandler(typeof(Projekt));

            // The third argument is the proposed list: the editor may add others while an equal
            // entry for themselves stays, but changing it to Write or dropping it yields null.
            Assert.True(handler.CanEditACL(projekt, person, Fixtures.Acl(Fixtures.Entry(person), Fixtures.Entry(Fixtures.Person(2)))));
            Assert.Null(handler.CanEditACL(projekt, person, Fixtures.Acl(Fixtures.Entry(person, PermissionAccess.Write))));
            Assert.Null(handler.CanEditACL(projekt, person, Fixtures.Acl()));
            // When the stored list is empty, a StammdatenBearbeiten holder may save an empty list.
            Assert.True(handler.CanEditACL(new Projekt { AccessControlList = Fixtures.Acl() }, person, Fixtures.Acl()));

            // Entry equality ignores Id and AccessControlListId, so a stored entry still matches a
            // fresh one for the same person.
            var gespeichert = Fixtures.Entry(person);
            (gespeichert.Id, gespeichert.AccessControlListId) = (7, 3);
            Assert.Contains(Fixtures.Entry(person), new HashSet<AccessListPerson> { gespeichert });
        }
    }
}
