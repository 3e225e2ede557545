/*
 * Tests for defining types and attributes and reading them back. They cover lookups by name and
 * id, inherited attributes along a parent chain, child types, value checks, and external group
 * links. Each test creates types under names of its own in the shared Database fixture.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Melreza.Data.Generic.Tests
{
    /// <summary>Define types and their attributes.</summary>
    public class TypeTests : IClassFixture<Database>
    {
        private const string Section = Database.Section;

        /// <summary>
        /// Sorted so comparisons ignore the order in which the collection returns types.
        /// </summary>
        private static List<string> Names(GenericTypeClass p_o_types)
        {
            List<string> o_names = new List<string>();
            foreach (GenericType o_type in p_o_types)
                o_names.Add(o_type.Name);
            o_names.Sort();
            return o_names;
        }

        [Fact]
        public void TypeIsDefinedWithItsAttributesAndFound()
        {
            GenericType o_string = Model.Type("TEXT", null, true);
            GenericType o_car = Model.Type("CAR");
            GenericAttribute o_color = Model.Attribute(o_car, "COLOR", o_string);
            // The "0,n" argument is what sets OPTIONS apart, so GetNotMultivaluateAttributes below
            // leaves only COLOR.
            Model.Attribute(o_car, "OPTIONS", o_string, "0,n");

            // Lookup by name ignores case: "Car" finds CAR.
            GenericType o_found = GenericType.GetTypeByName(Section, "Car");

            Assert.Equal(o_color.Oid, o_found.GetAttribute("COLOR").Oid);
            Assert.Equal("COLOR", o_found.GetAttribute(o_color.Oid).Name);
            Assert.Equal(2, o_found.Attributes.Count);
            GenericAttribute o_byName = new GenericAttribute(GenericAttribute.GetAttributesByName(Section, o_car.Oid, "color"));
            // An attribute built from a collection is read only after GetFirstObject moves it onto
            // the first row.
            o_byName.Class.GetFirstObject(o_byName);
            Assert.Equal("TEXT", o_byName.GetAttributeType().Name);
            Assert.Equal(o_car.Oid, o_byName.GetOwnerType().Oid);
            Assert.Equal(1, GenericAttribute.GetAttributesByName(Section, "options").Count);
            // An unknown name gives an object whose IsValid is false, not null.
            Assert.False(o_found.GetAttribute("WHEELS").IsValid);
            GenericAttributeClass o_multivaluate = o_found.GetNotMultivaluateAttributes(false);
            Assert.Equal(1, o_multivaluate.Count);
            Assert.Equal("COLOR", new GenericAttribute("COLOR", o_multivaluate).Name);
            GenericTypeClass o_types = new GenericTypeClass(Section);
            o_types.Load();
            Assert.Equal("CAR", o_types[o_car.Oid].Name);
            // The indexer returns null for an id that is not in the loaded collection.
            Assert.Null(o_types[Guid.NewGuid()]);
        }

        [Fact]
        public void ParentTypesAndTheirAttributesAreWalked()
        {
            GenericType o_string = Model.Type("CHARS", null, true);
            GenericType o_grand = Model.Type("VEHICLE");
            GenericType o_parent = Model.Type("TRUCK", o_grand);
            GenericType o_child = Model.Type("TANKER", o_parent);
            Model.Attribute(o_grand, "WHEELS", o_string);
            Model.Attribute(o_parent, "LOAD", o_string);
            Model.Attribute(o_child, "VOLUME", o_string);

            // GetAttributes(true) adds every ancestor's attributes, so VOLUME, LOAD and WHEELS
            // make 3, while false gives VOLUME only.
            Assert.Equal(3, new GenericType(o_child.Oid, Section).GetAttributes(true).Count);
            Assert.Equal(1, new GenericType(o_child.Oid, Section).GetAttributes(false).Count);
            Assert.Equal("TRUCK", o_child.GetParentType().Name);
            Assert.Null(o_grand.GetParentType());
            // With false the instance method leaves out TANKER itself, while the static lookup by
            // name includes it.
            Assert.Equal(new List<string> { "TRUCK", "VEHICLE" }, Names(o_child.getAllParentTypes(false)));
            Assert.Equal(new List<string> { "TANKER", "TRUCK", "VEHICLE" }, Names(GenericType.GetAllParentTypes(Section, "tanker")));

            GenericType o_read = new GenericType(o_child.Oid, Section);
            // Attributes on a freshly loaded type holds only the type's own attribute.
            Assert.Equal(1, o_read.Attributes.Count);
            Assert.Equal(3, o_read.GetAttributes(true).Count);
            // Delete takes effect with the Save that follows, and afterwards TRUCK still reports
            // LOAD and WHEELS.
            o_read.Delete();
            o_read.Save();
            Assert.Equal(2, new GenericType(o_parent.Oid, Section).GetAttributes(true).Count);
        }

        [Fact]
        public void AllChildTypesReachEveryBranch()
        {
            GenericType o_root = Model.Type("ANIMAL");
            Model.Type("FISH", o_root);
            GenericType o_bird = Model.Type("BIRD", o_root);
            Model.Type("PARROT", o_bird);

            // The walk goes below direct children, so PARROT is reached through BIRD.
            Assert.Equal(new List<string> { "BIRD", "FISH", "PARROT" }, Names(o_root.getAllChildTypes()));
        }

        [Fact]
        public void AttributeValuesAreCheckedAgainstTheBaseType()
        {
            GenericType o_int = Model.Type("INT", null, true);
            GenericType o_decimal = Model.Type("DECIMAL", null, true);
            GenericType o_date = Model.Type("DATE", null, true);

            Assert.True(o_int.CheckAttributeValue("42"));
            Assert.False(o_int.CheckAttributeValue("forty-two"));
            // DECIMAL accepts a decimal value as well as text.
            Assert.True(o_decimal.CheckAttributeValue(4.2m));
            Assert.False(o_decimal.CheckAttributeValue("four"));
            Assert.True(o_date.CheckAttributeValue("2024-02-29"));
            // 2024 is a leap year and 2023 is not, so only the first 29 February passes. An empty
            // value is accepted as well.
            Assert.False(o_date.CheckAttributeValue("2023-02-29"));
            Assert.True(o_date.CheckAttributeValue(string.Empty));
            // A type made without the third argument accepts any value.
            Assert.True(Model.Type("FREE").CheckAttributeValue("anything"));
        }

        [Fact]
        public void GroupsOfATypeAreAddedFoundAndDeleted()
        {
            GenericType o_type = Model.Type("INVOICE");
            Model.Type("INVENTORY");
            Guid o_customer = Guid.NewGuid();
            o_type.AddGroup(o_customer);
            o_type.Save();

            // "INV" also fits INVENTORY, but INVENTORY has no group for this customer, so only
            // INVOICE comes back.
            Assert.Equal(new List<string> { "INVOICE" }, Names(GenericType.GetGenericTypeByIDExtern(Section, o_customer, "INV")));
            Assert.Equal(0, GenericType.GetGenericTypeByIDExtern(Section, o_customer, "X").Count);
            Assert.Equal(1, GenericTypeGroup.LoadGenericTypesByCustomerID(o_customer, Section).Count);
            Assert.Equal(1, GenericTypeGroup.LoadGenericTypesByTypeNameAndCustomerID(o_customer, "invoice", Section).Count);

            GenericType o_read = new GenericType(o_type.Oid, Section);
            // The group is removed on a freshly loaded copy and only goes away once Save runs.
            o_read.DeleteGroup(o_customer);
            o_read.Save();

            Assert.Equal(0, GenericTypeGroup.LoadGenericTypesByCustomerID(o_customer, Section).Count);
        }
    }
}
