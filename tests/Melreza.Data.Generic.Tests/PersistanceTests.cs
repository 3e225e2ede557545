/*
 * Tests the persistence behaviour the generic classes depend on: lookup by name that ignores case,
 * access to loaded value rows by a composite key, deleting single value rows, deleting objects
 * along with their values, rows keyed by two Guids, and paged reads with counts. Each test saves
 * through Model and then checks by reloading or by loading rows directly with a column filter.
 */
using System;
using Xunit;

namespace Melreza.Data.Generic.Tests
{
    /// <summary>The persistence framework's rules, as the library's own classes use them.</summary>
    public class PersistanceTests : IClassFixture<Database>
    {
        private const string Section = Database.Section;

        [Fact]
        public void TypeSavedIsFoundByNameInAnotherCase()
        {
            GenericType o_type = Model.Type("Persisted");

            // The lookup name differs only in case from the stored one, and the stored spelling
            // "Persisted" is what comes back.
            GenericType o_found = GenericType.GetTypeByName(Section, "persisted");

            Assert.True(o_found.IsValid);
            Assert.Equal(o_type.Oid, o_found.Oid);
            Assert.Equal("Persisted", o_found.Name);
        }

        [Fact]
        public void ValuesAreReadBackByKeyPerLanguage()
        {
            GenericType o_type = Model.Type("LANGUAGES");
            GenericAttribute o_label = Model.Attribute(o_type, "LABEL", Model.Type("STRING", null, true));
            GenericObject o_object = Model.Object(o_type, "SHIRT");
            o_object.AddAttribute("LABEL", "chemise", Model.French);
            o_object.AddAttribute("LABEL", "shirt", Model.English);
            o_object.Save();

            GenericObject o_read = new GenericObject(o_object.Oid, Section);
            // The value row is selected within the loaded Attributes by its key: attribute Oid,
            // object Oid and culture name. "fr-FR" picks the French row.
            GenericAttributeValue o_french = new GenericAttributeValue(o_read.Attributes, new object[] { o_label.Oid, o_read.Oid, "fr-FR" });

            Assert.Equal("chemise", o_french.StringValue);
            Assert.Equal("shirt", o_read.GetAttribute("LABEL", Model.English));
            // One row is stored for each language, so the object has 2.
            Assert.Equal(2, o_read.Attributes.Count);
        }

        [Fact]
        public void ValueDeletedThenSavedIsGoneAfterReload()
        {
            GenericType o_type = Model.Type("REMOVAL");
            GenericAttribute o_label = Model.Attribute(o_type, "LABEL", Model.Type("STRING", null, true));
            GenericObject o_object = Model.Object(o_type, "HAT");
            o_object.AddAttribute("LABEL", "hat", Model.English);
            o_object.AddAttribute("LABEL", "chapeau", Model.French);
            o_object.Save();

            GenericAttributeValue o_value = new GenericAttributeValue(new GenericObject(o_object.Oid, Section).Attributes, new object[] { o_label.Oid, o_object.Oid, "en-US" });
            // Delete only marks the row; Save writes the removal, and only the English row goes.
            o_value.Delete();
            o_value.Save();

            GenericObject o_read = new GenericObject(o_object.Oid, Section);
            Assert.Null(o_read.GetAttribute("LABEL", Model.English));
            Assert.Equal("chapeau", o_read.GetAttribute("LABEL", Model.French));
        }

        [Fact]
        public void ObjectDeletedWithItsLoadedValues()
        {
            GenericType o_type = Model.Type("DELETION");
            Model.Attribute(o_type, "LABEL", Model.Type("STRING", null, true));
            GenericObject o_object = Model.Object(o_type, "SOCK");
            o_object.AddAttribute("LABEL", "sock", Model.English);
            o_object.Save();

            GenericObject o_read = new GenericObject(o_object.Oid, Section);
            o_read.Delete();
            o_read.Save();

            Assert.False(new GenericObject(o_object.Oid, Section).IsValid);
            GenericAttributeValueClass o_values = new GenericAttributeValueClass(Section);
            // Value rows are loaded directly by the object id column, so the check sees any row
            // left behind, not just the ones the object would load.
            o_values.Load("GNO_OI_ID='" + o_object.Oid + "'", string.Empty);
            Assert.Equal(0, o_values.Count);
        }

        [Fact]
        public void CompositeKeyRowIsWrittenAndReadBack()
        {
            GenericType o_type = Model.Type("GROUPED");
            Guid o_customer = Guid.NewGuid();

            o_type.AddGroup(o_customer);
            o_type.Save();

            GenericTypeGroupClass o_groups = new GenericType(o_type.Oid, Section).GroupsType;
            Assert.Equal(1, o_groups.Count);
            Assert.Equal(o_customer, o_groups[0].GroupId);
            // A group row is keyed by the pair made of the type Oid and the group id, and the
            // Guid[] indexer returns that row.
            Assert.Equal(o_type.Oid, o_groups[new Guid[] { o_type.Oid, o_customer }].TypeId);
        }

        [Fact]
        public void WindowOfRowsAndCountThroughTSql()
        {
            GenericType o_type = Model.Type("WINDOWED");
            foreach (string s_code in new[] { "E", "C", "A", "D", "B" })
                Model.Object(o_type, s_code);

            // The codes were created out of order (E, C, A, D, B). Sorted by GNO_SL_CODE as A to
            // E, a range of 1 to 3 gives B and C, two rows. The type name is passed in lower case.
            GenericObjectClass o_window = GenericObjectClass.GetObjectsByTypeInRange(Section, string.Empty, "windowed", 1, 3, string.Empty, string.Empty, "GNO_SL_CODE");

            Assert.Equal(new[] { "B", "C" }, new[] { o_window[0].Code, o_window[1].Code });
            Assert.Equal(2, o_window.Count);
            // The count ignores the window and counts all 5 objects of the type.
            Assert.Equal(5, GenericObjectClass.GetObjectsByTypeCount(Section, string.Empty, "windowed", string.Empty, string.Empty));
        }
    }
}
