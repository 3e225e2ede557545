/*
 * Tests that attribute values round-trip by attribute name or id for each culture. They also check
 * that "0,n" attributes join their values with ';', that references to other objects split into
 * compositions, which are deleted with their owner or when removed, and agregats, which are kept,
 * and that objects can be found by external id or code. Each test saves its data and then reads a
 * new GenericObject by Oid, so assertions see stored rows. Codes turns a collection into a sorted
 * code list for comparisons that ignore order.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Melreza.Data.Generic.Tests
{
    /// <summary>Store and read objects and their values.</summary>
    public class ObjectTests : IClassFixture<Database>
    {
        private const string Section = Database.Section;

        /// <summary>
        /// Codes is also used by other test classes. Sorting means the order in which rows load
        /// does not affect the assertions.
        /// </summary>
        internal static List<string> Codes(GenericObjectClass p_o_objects)
        {
            List<string> o_codes = new List<string>();
            foreach (GenericObject o_object in p_o_objects)
                o_codes.Add(o_object.Code);
            o_codes.Sort();
            return o_codes;
        }

        [Fact]
        public void ValuesOfEveryKindAreStoredAndReadByNameAndById()
        {
            // Every attribute is typed by the base STRING type, yet int, decimal, DateTime, bool
            // and Guid values are stored, and the reads below expect each one back with its own
            // type.
            GenericType o_string = Model.Type("STRING", null, true);
            GenericType o_type = Model.Type("ITEM");
            GenericAttribute o_label = Model.Attribute(o_type, "LABEL", o_string);
            Model.Attribute(o_type, "STOCK", o_string);
            GenericAttribute o_price = Model.Attribute(o_type, "PRICE", o_string);
            Model.Attribute(o_type, "SINCE", o_string);
            GenericAttribute o_active = Model.Attribute(o_type, "ACTIVE", o_string);
            GenericAttribute o_reference = Model.Attribute(o_type, "REFERENCE", o_string);
            GenericObject o_item = Model.Object(o_type, "ITEM-1");
            DateTime o_since = new DateTime(2024, 5, 17, 10, 30, 15);
            Guid o_guid = Guid.NewGuid();

            // LABEL gets two values: "vis" under French, added by name, and "screw" under English,
            // set by id. That is why it has 2 value rows further down.
            o_item.AddAttribute("LABEL", "vis", Model.French);
            o_item.SetAttribute(o_label.Oid, "screw", Model.English);
            o_item.AddAttribute("STOCK", 12, Model.French);
            o_item.AddAttribute(o_price.Oid, 4.25m, Model.French);
            o_item.AddAttribute("SINCE", o_since, Model.French);
            o_item.SetAttribute(o_active.Oid, true, Model.French);
            o_item.SetAttribute(o_reference.Oid, o_guid, Model.French);
            o_item.Save();

            GenericObject o_read = new GenericObject(o_item.Oid, Section);
            Assert.Equal("vis", o_read.GetAttribute("LABEL", Model.French));
            Assert.Equal("screw", o_read.GetAttribute(o_label.Oid, Model.English));
            // Assert.Equal compares as object here, so the stored value must come back as a boxed
            // int 12, not as a string or a decimal.
            Assert.Equal(12, o_read.GetAttribute("STOCK", Model.French));
            Assert.Equal(4.25m, o_read.GetAttribute(o_price.Oid, Model.French));
            Assert.Equal(o_since, o_read.GetAttribute("SINCE", Model.French));
            Assert.Equal(true, o_read.GetAttribute(o_active.Oid, Model.French));
            // The Guid is checked through the raw value row's UniqueIdentifierValue rather than
            // through GetAttribute.
            Assert.Equal(o_guid, o_read.LoadAttributeValues(o_reference.Oid)[0].UniqueIdentifierValue);
            // STOCK was stored only under French, so reading it under English gives null.
            Assert.Null(o_read.GetAttribute("STOCK", Model.English));
            Assert.Equal(2, o_read.LoadAttributeValues(o_label.Oid).Count);
        }

        [Fact]
        public void MultivaluateValuesAreJoinedAndRemovedOneByOne()
        {
            GenericType o_string = Model.Type("CHARS", null, true);
            GenericType o_type = Model.Type("POSTER");
            // TAGS is "0,n" and TITLE is "0,1". Repeated adds append to TAGS but replace TITLE,
            // which is why TITLE reads back as "second".
            GenericAttribute o_tags = Model.Attribute(o_type, "TAGS", o_string, "0,n");
            Model.Attribute(o_type, "TITLE", o_string);
            GenericObject o_poster = Model.Object(o_type, "POSTER-1");

            foreach (string s_tag in new[] { "red", "blue", "green" })
                o_poster.AddAttribute("TAGS", s_tag, Model.French);
            o_poster.AddAttribute("TITLE", "first", Model.French);
            o_poster.AddAttribute("TITLE", "second", Model.French);
            // This read happens before Save, so the in-memory object already joins its values in
            // insertion order, for example "red;blue;green".
            Assert.Equal("red;blue;green", o_poster.GetAttribute("TAGS", Model.French));
            // Only the single value "blue" is removed, which leaves "red;green" stored and the
            // array { "red", "green" } when read back.
            o_poster.DeleteAttribute(o_tags.Oid, "blue", Model.French);
            o_poster.Save();

            GenericObject o_read = new GenericObject(o_poster.Oid, Section);
            Assert.Equal("red;green", GenericAttributeValue.GetAttributeStringValue(o_read, o_tags.Oid, Model.French));
            Assert.Equal(new[] { "red", "green" }, GenericAttributeValue.GetAttributeMultivaluateStringValue(o_read, o_tags.Oid, Model.French));
            Assert.Equal("second", o_read.GetAttribute("TITLE", Model.French));
        }

        [Fact]
        public void ObjectReferencesMakeCompositionsAndAgregats()
        {
            GenericType o_wheelType = Model.Type("WHEEL");
            GenericType o_personType = Model.Type("RIDER");
            GenericType o_bikeType = Model.Type("BIKE");
            // WHEELS is a "0,n" composition and OWNER is a plain "0,1" reference. In the reads
            // below, the first becomes Compositions and the second becomes Agregats.
            GenericAttribute o_wheels = Model.Attribute(o_bikeType, "WHEELS", o_wheelType, "0,n", true);
            GenericAttribute o_owner = Model.Attribute(o_bikeType, "OWNER", o_personType);
            GenericObject o_front = Model.Object(o_wheelType, "FRONT");
            GenericObject o_rear = Model.Object(o_wheelType, "REAR");
            GenericObject o_bike = Model.Object(o_bikeType, "BIKE-1");

            // SetAttribute accepts a whole collection, here every WHEEL object found with an empty
            // first filter, as well as a single object.
            o_bike.SetAttribute(o_wheels.Oid, GenericObjectClass.GetAllObjectsByType(Section, string.Empty, "WHEEL"), Model.French);
            o_bike.SetAttribute(o_owner.Oid, Model.Object(o_personType, "ANNA"), Model.French);
            o_bike.Save();

            // Each check uses a fresh object, and both orders of touching Compositions and
            // Agregats are tried. Loading one list must not disturb the other.
            Assert.Equal(new List<string> { "FRONT", "REAR" }, Codes(new GenericObject(o_bike.Oid, Section).Compositions));
            Assert.Equal(new List<string> { "ANNA" }, Codes(new GenericObject(o_bike.Oid, Section).Agregats));
            GenericObject o_both = new GenericObject(o_bike.Oid, Section);
            Assert.Equal(2, o_both.Compositions.Count);
            Assert.Equal(new List<string> { "ANNA" }, Codes(o_both.Agregats));
            o_both = new GenericObject(o_bike.Oid, Section);
            Assert.Equal(1, o_both.Agregats.Count);
            Assert.Equal(new List<string> { "FRONT", "REAR" }, Codes(o_both.Compositions));

            GenericObject o_read = new GenericObject(o_bike.Oid, Section);
            Assert.Equal(2, o_read.Compositions.Count);
            // Removing a composed value by the referenced Oid deletes the FRONT object itself,
            // which is why it no longer reads as valid, and leaves REAR.
            o_read.DeleteAttribute("WHEELS", o_front.Oid, Model.French);
            o_read.Save();
            Assert.False(new GenericObject(o_front.Oid, Section).IsValid);
            Assert.Equal(new List<string> { "REAR" }, Codes(new GenericObject(o_bike.Oid, Section).Compositions));
            // For a reference attribute, GetAttribute gives the referenced Oid wrapped in single
            // quotes.
            Assert.Equal("'" + o_rear.Oid + "'", new GenericObject(o_bike.Oid, Section).GetAttribute("WHEELS", Model.French));
        }

        [Fact]
        public void ASingleReferenceIsReplacedNotAppended()
        {
            GenericType o_luthierType = Model.Type("LUTHIER");
            GenericType o_violinType = Model.Type("VIOLIN");
            GenericAttribute o_maker = Model.Attribute(o_violinType, "MAKER", o_luthierType);
            GenericObject o_klotz = Model.Object(o_luthierType, "LUTH-KLOTZ");
            GenericObject o_violin = Model.Object(o_violinType, "VLN-1");

            // MAKER is "0,1", so the second SetAttribute replaces AMATI with KLOTZ instead of
            // adding a second reference. AMATI's object still exists but is no longer linked.
            o_violin.SetAttribute(o_maker.Oid, Model.Object(o_luthierType, "LUTH-AMATI"), Model.French);
            o_violin.SetAttribute(o_maker.Oid, o_klotz, Model.French);
            o_violin.Save();

            GenericObject o_read = new GenericObject(o_violin.Oid, Section);
            Assert.Equal("'" + o_klotz.Oid + "'", o_read.GetAttribute("MAKER", Model.French));
            Assert.Equal(new List<string> { "LUTH-KLOTZ" }, Codes(o_read.Agregats));
        }

        [Fact]
        public void DeleteRemovesCompositionsButNotAgregatsAlreadyRead()
        {
            GenericType o_caseType = Model.Type("CASE");
            GenericType o_playerType = Model.Type("MUSICIAN");
            GenericType o_violinType = Model.Type("LOANER");
            GenericAttribute o_cases = Model.Attribute(o_violinType, "CASES", o_caseType, "0,n", true);
            GenericAttribute o_player = Model.Attribute(o_violinType, "PLAYER", o_playerType);
            GenericObject o_violin = Model.Object(o_violinType, "VLN-LOANER");
            GenericObject o_case = Model.Object(o_caseType, "CASE-1");
            GenericObject o_musician = Model.Object(o_playerType, "MUS-1");
            o_violin.SetAttribute(o_cases.Oid, o_case, Model.French);
            o_violin.SetAttribute(o_player.Oid, o_musician, Model.French);
            o_violin.Save();

            GenericObject o_read = new GenericObject(o_violin.Oid, Section);
            // The agregat list is loaded before Delete. Deleting the violin then removes its
            // composed case and itself but keeps the musician.
            Assert.Equal(1, o_read.Agregats.Count);
            o_read.Delete();
            o_read.Save();
            Assert.True(new GenericObject(o_musician.Oid, Section).IsValid);
            Assert.False(new GenericObject(o_case.Oid, Section).IsValid);
            Assert.False(new GenericObject(o_violin.Oid, Section).IsValid);
        }

        [Fact]
        public void DeletingAComposedValueOfAFreshObjectDeletesTheComposedObject()
        {
            GenericType o_stringType = Model.Type("GUT");
            GenericType o_celloType = Model.Type("CELLO");
            GenericAttribute o_strings = Model.Attribute(o_celloType, "STRINGS", o_stringType, "0,n", true);
            GenericObject o_a = Model.Object(o_stringType, "STRING-A");
            GenericObject o_d = Model.Object(o_stringType, "STRING-D");
            GenericObject o_cello = Model.Object(o_celloType, "CELLO-1");
            o_cello.SetAttribute(o_strings.Oid, GenericObjectClass.GetAllObjectsByType(Section, string.Empty, "GUT"), Model.French);
            o_cello.Save();

            GenericObject o_read = new GenericObject(o_cello.Oid, Section);
            // Composed values are removed twice on freshly loaded objects: first by attribute id
            // with the Oid as a string, then by attribute name with the Oid as a Guid. Both forms
            // are expected to delete the composed object.
            o_read.DeleteAttribute(o_strings.Oid, o_a.Oid.ToString(), Model.French);
            o_read.Save();
            o_read = new GenericObject(o_cello.Oid, Section);
            o_read.DeleteAttribute("STRINGS", o_d.Oid, Model.French);
            o_read.Save();
            Assert.False(new GenericObject(o_a.Oid, Section).IsValid);
            Assert.False(new GenericObject(o_d.Oid, Section).IsValid);
        }

        [Fact]
        public void ObjectsReferringToEachOtherAreWalkedOnce()
        {
            GenericType o_type = Model.Type("TWIN");
            // SIBLING's type is its own owner's type, so the two objects refer to each other in a
            // cycle.
            Model.Attribute(o_type, "SIBLING", o_type);
            GenericObject o_castor = Model.Object(o_type, "CASTOR");
            GenericObject o_pollux = Model.Object(o_type, "POLLUX");
            o_castor.AddAttribute("SIBLING", o_pollux, Model.French);
            o_castor.Save();
            o_pollux.AddAttribute("SIBLING", o_castor, Model.French);
            o_pollux.Save();

            List<string> o_referenced = new List<string>();
            // The cascading walk must end despite the cycle and list each Oid once, as strings:
            // POLLUX first, then CASTOR.
            Assert.True(GenericObjectClass.GetAttributesOfObjectCascading(o_castor.Oid, o_referenced, Section));
            Assert.Equal(new List<string> { o_pollux.Oid.ToString(), o_castor.Oid.ToString() }, o_referenced);
        }

        [Fact]
        public void ObjectIsAddedToAClassAndRemoved()
        {
            GenericClass o_shelf = Model.Class("SHELF");
            GenericObject o_book = Model.Object(Model.Type("BOOK"), "BOOK-1");

            // There is no Save after AddClasse or DeleteClasse, yet the fresh reads see each
            // change, so these calls are expected to write at once.
            o_book.AddClasse(o_shelf.Oid);
            Assert.Equal("SHELF", new GenericObject(o_book.Oid, Section).GetClasses()[0].Name);

            new GenericObject(o_book.Oid, Section).DeleteClasse(o_shelf.Oid);
            Assert.Equal(0, new GenericObject(o_book.Oid, Section).GetClasses().Count);
        }

        [Fact]
        public void ObjectsAreFoundByExternalFieldAndUniqueName()
        {
            Guid o_external = Guid.NewGuid();
            GenericObject o_pen = Model.Object(Model.Type("PEN"), "PEN-1", o_external);

            // The lookup matches the external id together with either the code, compared without
            // regard to case as "pen-1" shows, or the object's Oid. An unknown external id gives
            // null.
            Assert.Equal(o_pen.Oid, GenericObject.ExistObjectForThisExternField(o_external, "pen-1", Section).Oid);
            Assert.Equal(o_pen.Oid, GenericObject.ExistObjectForThisExternField(o_external, o_pen.Oid, Section).Oid);
            Assert.Null(GenericObject.ExistObjectForThisExternField(Guid.NewGuid(), "PEN-1", Section));
            // GetObjectByUniqueName finds the object by code and gives null when no object has
            // that code.
            Assert.Equal(o_external, GenericObject.GetObjectByUniqueName("PEN-1", Section).ExternalId);
            Assert.Null(GenericObject.GetObjectByUniqueName("PEN-2", Section));
        }
    }
}
