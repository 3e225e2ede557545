/*
 * Tests how generic classes group objects, form a parent and child hierarchy and link to customer
 * groups. Each test builds its rows with the Model helpers, saves through the GenericClass
 * instance it changed, then reads back through instances and collections obtained anew by name, id
 * or customer. All tests share one Database fixture, which xUnit creates once for the class.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Xunit;

namespace Melreza.Data.Generic.Tests
{
    /// <summary>Organise objects in classes.</summary>
    public class ClassTests : IClassFixture<Database>
    {
        private const string Section = Database.Section;

        /// <summary>
        /// Sorts the names so a comparison ignores the order the collection returns; FRANCE's
        /// parents compare as EUROPE, WORLD whatever order they come back in.
        /// </summary>
        private static List<string> Names(GenericClassClass p_o_classes)
        {
            List<string> o_names = new List<string>();
            foreach (GenericClass o_class in p_o_classes)
                o_names.Add(o_class.Name);
            o_names.Sort();
            return o_names;
        }

        [Fact]
        public void ClassHoldsObjectsThatAreAddedAndRemoved()
        {
            GenericType o_type = Model.Type("PRODUCT");
            GenericObject o_pen = Model.Object(o_type, "PEN");
            GenericObject o_pencil = Model.Object(o_type, "PENCIL");
            Model.Object(o_type, "RULER");
            Model.Class("Catalog");

            // Created as "Catalog" but found here as "catalog", and later as "CATALOG": lookup by
            // name does not depend on case.
            GenericClass o_catalog = GenericClass.GetClassByName(Section, "catalog");
            o_catalog.AddObject(o_pen.Oid);
            o_catalog.AddObject(o_pencil.Oid);
            o_catalog.Save();

            Assert.Equal(new List<string> { "PEN", "PENCIL" }, ObjectTests.Codes(GenericClass.GetObjects(Section, "CATALOG")));
            // With the filter PENC, only PENCIL of the two members is returned, and its row
            // carries the type name in GTY_SL_NAME.
            DataTable o_rows = GenericClass.GetClassByName(Section, "CATALOG").GetObjects("PENC");
            Assert.Equal(1, o_rows.Rows.Count);
            Assert.Equal("PRODUCT", o_rows.Rows[0]["GTY_SL_NAME"]);
            // An empty filter returns both members; RULER exists but was never added to the class,
            // so it is not counted.
            Assert.Equal(2, GenericClass.GetClassByName(Section, "CATALOG").GetObjects(string.Empty).Rows.Count);

            GenericClass o_read = GenericClass.GetClassByName(Section, "CATALOG");
            o_read.DeleteObject(o_pen.Oid);
            o_read.Save();
            Assert.Equal(new List<string> { "PENCIL" }, ObjectTests.Codes(GenericClass.GetClassByName(Section, "CATALOG").GetObjects()));

            // A class built directly with a ClassId chosen by the caller; reading it back by that
            // id shows the given id is the one saved.
            GenericClass o_chosen = new GenericClass(new GenericClassClass(Section));
            Guid o_chosenId = Guid.NewGuid();
            o_chosen.ClassId = o_chosenId;
            o_chosen.Name = "CHOSEN";
            o_chosen.Save();
            Assert.Equal("CHOSEN", new GenericClass(o_chosenId, Section).Name);

            // An unknown class name yields a valid, empty collection, not null.
            GenericObjectClass o_unknown = GenericClass.GetObjects(Section, "NO CLASS");
            Assert.True(o_unknown.IsValid);
            Assert.Equal(0, o_unknown.Count);
        }

        [Fact]
        public void ParentAndChildClassesAreWalked()
        {
            // Hierarchy: WORLD has ASIA and EUROPE, and EUROPE has FRANCE. The SQL below then
            // links only EUROPE to an application labelled ATLAS.
            GenericClass o_root = Model.Class("WORLD");
            Model.Class("ASIA", o_root);
            GenericClass o_europe = Model.Class("EUROPE", o_root);
            GenericClass o_france = Model.Class("FRANCE", o_europe);
            Guid o_application = Guid.NewGuid();
            Database.Execute(string.Format(@"INSERT INTO T_GENERICAPPLICATION (GNA_OI_ID, GNA_SL_LABEL) VALUES ('{0}', 'ATLAS');
                INSERT INTO T_GENERICAPPLICATIONCLASS (GNA_OI_ID, GNC_OI_ID) VALUES ('{0}', '{1}');", o_application, o_europe.Oid));

            Assert.Equal("EUROPE", o_france.GetParentClasse().Name);
            Assert.Null(o_root.GetParentClasse());
            // The static form returns an empty collection for the root, where the instance method
            // above returns null.
            Assert.Equal(0, GenericClass.GetParentClasse(o_root, Section).Count);
            // false leaves out the starting class and true adds it: FRANCE's parents are EUROPE
            // and WORLD, or those two plus FRANCE.
            Assert.Equal(new List<string> { "EUROPE", "WORLD" }, Names(o_france.GetAllParentClasses(false)));
            Assert.Equal(new List<string> { "EUROPE", "FRANCE", "WORLD" }, Names(o_france.GetAllParentClasses(true)));
            Assert.Equal(new List<string> { "ASIA", "EUROPE", "FRANCE" }, Names(GenericClass.GetClassByName(Section, "WORLD").GetAllChildClasses(false)));
            GenericClass o_world = GenericClass.GetClassByName(Section, "WORLD");
            Assert.Equal(new List<string> { "ASIA", "EUROPE", "FRANCE", "WORLD" }, Names(o_world.GetAllChildClasses(true)));
            Assert.Equal(1, o_world.Class.Count);
            // Within application ATLAS, names match regardless of case; this overload keeps EUROPE
            // itself and the one with false drops it. WORLD, which is not linked to ATLAS, gives
            // no classes.
            Assert.Equal(new List<string> { "EUROPE", "FRANCE" }, Names(GenericClass.GetAllChildClasses(Section, "atlas", "europe")));
            Assert.Equal(new List<string> { "FRANCE" }, Names(GenericClass.GetAllChildClasses(Section, "ATLAS", "EUROPE", false)));
            Assert.Equal(0, GenericClass.GetAllChildClasses(Section, "ATLAS", "WORLD").Count);
            Assert.True(o_root.HasChildrenClasses());
            Assert.False(o_france.HasChildrenClasses());
        }

        [Fact]
        public void GroupsOfAClassAreAddedAndDeleted()
        {
            GenericClass o_class = Model.Class("ARCHIVE");
            Guid o_customer = Guid.NewGuid();

            // Save writes the group link; a second instance then deletes it and saves, after which
            // the customer has no classes.
            o_class.AddGroup(o_customer);
            o_class.Save();
            Assert.Equal(new List<string> { "ARCHIVE" }, Names(GenericClassGroup.LoadGenericClassByCustomerID(o_customer, Section)));

            GenericClass o_read = GenericClass.GetClassByName(Section, "ARCHIVE");
            o_read.DeleteGroup(o_customer);
            o_read.Save();
            Assert.Equal(0, GenericClassGroup.LoadGenericClassByCustomerID(o_customer, Section).Count);
        }
    }
}
