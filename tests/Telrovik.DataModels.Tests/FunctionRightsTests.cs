/*
 * Checks how function rights resolve for persons and groups. A right on a function covers its
 * child functions, a person's own deny beats allows from the person and from its groups, groups
 * inherit grants from their parent groups, and Administration satisfies everything. The tests also
 * check that adding a function already held or removing one not held throws ArgumentException. The
 * last test contrasts any-of with all-of requirements in RequiredFunctionAttribute and in the
 * Satisfies and Requires helpers. Persons come from Fixtures and are changed in place, so the
 * asserts within a test depend on their order.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using Xunit;
using static Telrovik.Shared.Functions;
using static Telrovik.Shared.Functions.ControllingFunctions;

namespace Telrovik.DataModels.Tests
{
    public class FunctionRightsTests
    {
        [Fact]
        public void RightOnAFunctionCoversItsChildrenAndSatisfiesRequiredFunction()
        {
            var person = Fixtures.Person(1, Finanzcontrolling);
            // Reads the requirement declared on the Planstand type; the asserts below show that
            // Finanzcontrolling satisfies it and that nothing does once that grant is removed.
            var planstandRequirement = typeof(Planstand).GetCustomAttribute<RequiredFunctionAttribute>();

            // Plan lies below Finanzcontrolling, so the parent grant covers it, while
            // ZentralePlanung lies outside that subtree and stays unsatisfied.
            Assert.True(person.SatisfiesFunction(FinanzcontrollingFunctions.Plan));
            Assert.False(person.SatisfiesFunction(ZentralePlanung));
            // A function built from a bare number is not covered by the grant either.
            Assert.False(person.SatisfiesFunction(new Shared.Function(0x02)));
            Assert.True(planstandRequirement.SatisfiedBy(person));

            // The removal succeeds because the person holds Finanzcontrolling directly; the child
            // coverage goes with it, so the Planstand requirement now fails.
            person.RemoveAllowedFunction(Finanzcontrolling);
            Assert.False(planstandRequirement.SatisfiedBy(person));
        }

        [Fact]
        public void DenyOverridesAllowOnTheFunctionAndItsChildren()
        {
            var person = Fixtures.Person(1, FinanzcontrollingFunctions.Plan, ZentralePlanung);
            // The deny allocation is keyed by the function's Value cast to int and sits next to
            // the person's direct allows.
            person.FunctionAllocations.Add(new PersonFunctionAllocation { Number = (int)Finanzcontrolling.Value, Permission = FunctionPermission.Deny });
            var group = new Group { Name = "Controlling" };
            // The group allows Finanzcontrolling, yet the person's deny wins over it and over the
            // direct allow on Plan.
            group.AddAllowedFunction(Finanzcontrolling);
            person.Groups = new List<Group> { group };

            Assert.False(person.SatisfiesFunction(Finanzcontrolling));
            Assert.False(person.SatisfiesFunction(FinanzcontrollingFunctions.Plan));
            // ZentralePlanung is outside the denied subtree, so its direct allow still holds.
            Assert.True(person.SatisfiesFunction(ZentralePlanung));
        }

        [Fact]
        public void GroupsAndTheirParentGroupsGrantFunctions()
        {
            var parent = new Group { Name = "Leitung" };
            parent.AddAllowedFunction(FinanzcontrollingFunctions.Ist);
            // AllParents is set by hand; the Ist grant lives only on parent, so group holds it
            // implicitly.
            var group = new Group { Name = "Team", AllParents = new List<Group> { parent } };
            var person = Fixtures.Person(1);

            Assert.False(person.SatisfiesFunction(FinanzcontrollingFunctions.Ist));
            // A fresh Person with no groups yields an empty list rather than failing.
            Assert.Empty(new Person().ActualFunctionAllocations);
            person.Groups = new List<Group> { group };
            // After the group is attached, the parent's one Ist grant shows up as exactly one
            // actual allocation of the person.
            Assert.Single(person.ActualFunctionAllocations);
            // Group holds no explicit grant of its own, so a child that lists only group in
            // AllParents inherits nothing; the implicit list draws on the parents' explicit
            // grants.
            Assert.Empty(new Group { AllParents = new List<Group> { group } }.ImplicitFunctionAllocations);
            // Parent has no parents, so its implicit list is empty even though it holds an
            // explicit grant.
            Assert.Empty(parent.ImplicitFunctionAllocations);
            Assert.True(group.SatisfiesFunction(FinanzcontrollingFunctions.Ist));
            Assert.True(person.SatisfiesFunction(FinanzcontrollingFunctions.Ist));
            // Ist does not cover Plan, another function under FinanzcontrollingFunctions.
            Assert.False(person.SatisfiesFunction(FinanzcontrollingFunctions.Plan));
        }

        [Fact]
        public void AdminSatisfiesEveryFunctionDespiteADeny()
        {
            var person = Fixtures.Person(1, Administration);
            // Administration overrides this deny on Personalverwaltung.
            person.FunctionAllocations.Add(new PersonFunctionAllocation { Number = (int)Personalverwaltung.Value, Permission = FunctionPermission.Deny });
            var adminGroup = new Group { Name = "Admins" };
            adminGroup.AddAllowedFunction(Administration);
            var member = Fixtures.Person(2);
            // Member gets Administration only through its group, which is still enough for IsAdmin
            // and for any function.
            member.Groups = new List<Group> { adminGroup };

            Assert.True(person.SatisfiesFunction(Personalverwaltung));
            Assert.True(member.IsAdmin);
            Assert.True(member.SatisfiesFunction(FinanzcontrollingFunctions.Plankommentare));
        }

        [Fact]
        public void AddingAPresentOrRemovingAnAbsentFunctionThrows()
        {
            var person = Fixtures.Person(1, Personalverwaltung);
            var group = new Group { Name = "Team" };
            group.AddAllowedFunction(Personalverwaltung);

            // Person and Group behave alike, and freshly built objects with no allocations also
            // throw on removal.
            Assert.Throws<ArgumentException>(() => person.AddAllowedFunction(Personalverwaltung));
            Assert.Throws<ArgumentException>(() => person.RemoveAllowedFunction(Administration));
            Assert.Throws<ArgumentException>(() => group.AddAllowedFunction(Personalverwaltung));
            Assert.Throws<ArgumentException>(() => group.RemoveAllowedFunction(Administration));
            Assert.Throws<ArgumentException>(() => new Person().RemoveAllowedFunction(Administration));
            Assert.Throws<ArgumentException>(() => new Group { Name = "Neu" }.RemoveAllowedFunction(Administration));
        }

        [Fact]
        public void RequirementsOfAnyAndOfAllFunctions()
        {
            var person = Fixtures.Person(1, FinanzcontrollingFunctions.Plan);
            // Write access to both Plan and Forecast; RequirementType.All makes every listed
            // function mandatory.
            var all = new RequiredFunctionAttribute(RequiredFunctionAttribute.AccessType.Write, FinanzcontrollingFunctions.Plan.Value, FinanzcontrollingFunctions.Forecast.Value)
            {
                Type = RequiredFunctionAttribute.RequirementType.All
            };

            // Satisfies is any-of, so Plan alone suffices, while SatisfiesAll needs Forecast as
            // well.
            Assert.True(person.Satisfies(FinanzcontrollingFunctions.Forecast, FinanzcontrollingFunctions.Plan));
            Assert.False(person.SatisfiesAll(FinanzcontrollingFunctions.Forecast, FinanzcontrollingFunctions.Plan));
            Assert.False(all.SatisfiedBy(person));
            // Requires is the throwing form: it returns here because Plan matches, and it throws
            // for Forecast alone and for RequiresAll.
            person.Requires(FinanzcontrollingFunctions.Plan, FinanzcontrollingFunctions.Forecast);
            Assert.Throws<RequiredFunctionNotSatisfiedException>(() => person.Requires(FinanzcontrollingFunctions.Forecast));
            Assert.Throws<RequiredFunctionNotSatisfiedException>(() => person.RequiresAll(FinanzcontrollingFunctions.Plan, FinanzcontrollingFunctions.Forecast));
        }
    }
}
