/*
 * Tests for the finders of GenericObjectClass, run against one QueryData fixture that xUnit builds
 * once and shares across this class. QueryData creates three objects with overlapping external
 * ids, classes and owners. Each test then checks which codes a finder returns. Results are
 * compared as sorted code lists, so only membership matters and row order does not.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Xunit;

namespace Melreza.Data.Generic.Tests
{
    /// <summary>
    /// One small data set for the finders: two non-base types (a PERSON has a HOME of type ADDRESS),
    /// classes CLIENTS (with its child VIP) and SUPPLIERS, an application SHOP holding CLIENTS, and a user.
    /// </summary>
    public class QueryData : Database
    {
        public readonly GenericType Person, Address;
        public readonly GenericClass Clients, Vip, Suppliers;
        public readonly GenericObject Alice, Bob, Home;
        /// <summary>
        /// ExternalA is shared by ALICE and HOME, so lookups by that id return two objects, and
        /// Customer becomes a group of PERSON.
        /// </summary>
        public readonly Guid ExternalA = Guid.NewGuid(), ExternalB = Guid.NewGuid(), Customer = Guid.NewGuid();
        public readonly Guid Shop = Guid.NewGuid(), User = Guid.NewGuid();

        public QueryData()
        {
            GenericType o_string = Model.Type("STRING", null, true);
            Person = Model.Type("PERSON");
            Address = Model.Type("ADDRESS");
            Model.Attribute(Person, "NAME", o_string);
            // HOME links PERSON to ADDRESS, and the type-cascading finders follow this link when
            // they start from PERSON.
            Model.Attribute(Person, "HOME", Address);
            Person.AddGroup(Customer);
            Person.Save();
            Clients = Model.Class("CLIENTS");
            // VIP is a child of CLIENTS, so cascading class queries from CLIENTS also reach
            // objects classed only in VIP.
            Vip = Model.Class("VIP", Clients);
            Suppliers = Model.Class("SUPPLIERS");

            Alice = Model.Object(Person, "ALICE", ExternalA);
            Bob = Model.Object(Person, "BOB", ExternalB);
            Home = Model.Object(Address, "HOME", ExternalA);
            Alice.AddAttribute("HOME", Home, Model.French);
            // The "gold" filter in GetObjectsByTypeCount matches this value.
            Alice.SetAttribute("GNO_SL_METAKEY1", "gold");
            Alice.Save();
            // Each object is in exactly one class: ALICE in VIP, BOB in CLIENTS, HOME in
            // SUPPLIERS.
            Alice.AddClasse(Vip.Oid);
            Bob.AddClasse(Clients.Oid);
            Home.AddClasse(Suppliers.Oid);

            // These rows are inserted as SQL. SHOP is linked only to CLIENTS, not VIP, and the
            // user owns ALICE and HOME but not BOB.
            Execute(string.Format(@"INSERT INTO T_GENERICAPPLICATION (GNA_OI_ID, GNA_SL_LABEL) VALUES ('{0}', 'Shop');
                INSERT INTO T_GENERICAPPLICATIONCLASS (GNA_OI_ID, GNC_OI_ID) VALUES ('{0}', '{1}');
                INSERT INTO T_USEROBJECT_USO (USR_OI_ID, GNO_OI_ID) VALUES ('{2}', '{3}');
                INSERT INTO T_USEROBJECT_USO (USR_OI_ID, GNO_OI_ID) VALUES ('{2}', '{4}');",
                Shop, Clients.Oid, User, Alice.Oid, Home.Oid));
        }
    }

    /// <summary>Query objects: the public finders of GenericObjectClass.</summary>
    public class QueryTests : IClassFixture<QueryData>
    {
        private const string Section = Database.Section;
        private readonly QueryData _data;

        public QueryTests(QueryData p_o_data)
        {
            _data = p_o_data;
        }

        private static List<string> Codes(GenericObjectClass p_o_objects)
        {
            return ObjectTests.Codes(p_o_objects);
        }

        /// <summary>
        /// Only the GNO_OI_ID column is used. Each id is reloaded as a GenericObject to read its
        /// code, then the list is sorted.
        /// </summary>
        private List<string> Codes(DataTable p_o_rows)
        {
            List<string> o_codes = new List<string>();
            foreach (DataRow o_row in p_o_rows.Rows)
                o_codes.Add(new GenericObject((Guid)o_row["GNO_OI_ID"], Section).Code);
            o_codes.Sort();
            return o_codes;
        }

        [Fact]
        public void ObjectsAreFoundByCodeExternalIdAndType()
        {
            // Returns the object id for a known code and null for an unknown one.
            Assert.Equal(_data.Alice.Oid, GenericObjectClass.CheckLabelExistence(Section, "ALICE"));
            Assert.Null(GenericObjectClass.CheckLabelExistence(Section, "CAROL"));
            // "AL" matches ALICE only, and the empty filter on the next line returns all three
            // objects.
            Assert.Equal(new List<string> { "ALICE" }, Codes(GenericObjectClass.GetAllObjects(Section, "AL")));
            Assert.Equal(3, GenericObjectClass.GetAllObjects(Section, string.Empty).Count);
            Assert.Equal(new List<string> { "ALICE", "HOME" }, Codes(GenericObjectClass.GetAllObjectsByOIDExt(Section, _data.ExternalA.ToString())));
            // Ids joined with ";" are looked up one by one: ALICE and HOME for ExternalA, plus BOB
            // for ExternalB, make 3.
            Assert.Equal(3, GenericObjectClass.GetAllObjectsByOIDExt(Section, _data.ExternalA + ";" + _data.ExternalB).Count);
            Assert.Equal(new List<string> { "ALICE" }, Codes(GenericObjectClass.GetAllObjectsByTypeAndOIDExt(Section, _data.Person.Oid, _data.ExternalA)));
            Assert.Equal(new List<string> { "ALICE", "HOME" }, Codes(GenericObjectClass.GetAllObjectsByTypesAndOIDExt(Section, new List<Guid> { _data.Person.Oid, _data.Address.Oid }, _data.ExternalA)));
            // The type name matches in any case, and a non-empty external id narrows PERSON down
            // to BOB.
            Assert.Equal(new List<string> { "ALICE", "BOB" }, Codes(GenericObjectClass.GetAllObjectsByType(Section, string.Empty, "person")));
            Assert.Equal(new List<string> { "BOB" }, Codes(GenericObjectClass.GetAllObjectsByType(Section, _data.ExternalB.ToString(), "PERSON")));
            // The code filter matches text inside a code, since "LIC" is not at the start of
            // ALICE.
            Assert.Equal(new List<string> { "ALICE" }, Codes(GenericObjectClass.GetObjectsByType(Section, string.Empty, "PERSON", "LIC")));
            Assert.Equal(1, GenericObjectClass.GetObjectsByTypeCount(Section, string.Empty, "PERSON", "gold", string.Empty));
        }

        [Fact]
        public void ObjectsAreFoundByClassWithItsChildClassesAndApplication()
        {
            // Without cascading only direct members count, so ALICE, classed in VIP, is left out.
            Assert.Equal(new List<string> { "BOB" }, Codes(GenericObjectClass.GetAllObjectsByClasse(Section, string.Empty, "clients")));
            Assert.Equal(new List<string> { "ALICE", "BOB" }, Codes(GenericObjectClass.GetAllObjectsByClasseCascading(Section, string.Empty, "CLIENTS", string.Empty, string.Empty)));
            // Naming the application keeps only classes linked to SHOP, so VIP's ALICE drops out
            // and BOB remains.
            Assert.Equal(new List<string> { "BOB" }, Codes(GenericObjectClass.GetAllObjectsByClasseCascading(Section, string.Empty, "CLIENTS", string.Empty, "shop")));
            Assert.Equal(new List<string> { "ALICE" }, Codes(GenericObjectClass.GetAllObjectsByClasseCascading(Section, _data.ExternalA.ToString(), "CLIENTS", string.Empty, string.Empty)));
            // An unknown class gives null, not an empty collection.
            Assert.Null(GenericObjectClass.GetAllObjectsByClasseCascading(Section, string.Empty, "NOBODY", string.Empty, string.Empty));
            Assert.Equal(new List<string> { "ALICE", "BOB" }, Codes(GenericObjectClass.GetAllObjectsOidsByClasseCascading(Section, string.Empty, "CLIENTS", string.Empty, string.Empty)));
            Assert.Equal(new List<string> { "BOB" }, Codes(GenericObjectClass.GetAllObjectsOidsByClasseCascading(Section, string.Empty, "CLIENTS", _data.Bob.Oid.ToString(), "SHOP")));
            Assert.Equal(new List<string> { "BOB" }, Codes(GenericObjectClass.GetAllObjectsByApplication(Section, _data.Shop, "B")));
            Assert.Equal(0, GenericObjectClass.GetAllObjectsByApplication(Section, _data.Shop, "Z").Count);
        }

        [Fact]
        public void ObjectsAreFoundFromValuesUsersAndTypeCascades()
        {
            // A ";" list of bare ids finds both objects, while an id wrapped in quotes matches
            // none. GetAllObjectsOidsByType below takes the quoted form instead.
            Assert.Equal(new List<string> { "ALICE", "BOB" }, Codes(GenericObjectClass.GetObjectsFromMultivaluateValue(Section, _data.Alice.Oid + ";" + _data.Bob.Oid)));
            Assert.Equal(0, GenericObjectClass.GetObjectsFromMultivaluateValue(Section, "'" + _data.Alice.Oid + "'").Count);
            Assert.Equal(new List<string> { "ALICE" }, Codes(GenericObjectClass.GetAllObjectsOidsByUserAndType(Section, _data.Person.Oid, _data.User.ToString(), 10)));
            Assert.Equal(new List<string> { "ALICE", "BOB" }, Codes(GenericObjectClass.GetAllObjectsOidsByType(Section, "'" + _data.Person.Oid + "'")));

            string s_types;
            // From PERSON the walk follows HOME to ADDRESS. The rows therefore include the user's
            // HOME, and s_types gets both ids quoted and comma-joined, PERSON first.
            DataTable o_rows = GenericObjectClass.GetAllObjectsOidsByUserAndTypeCascading(out s_types, Section, "PERSON", _data.User.ToString(), 10);
            Assert.Equal(new List<string> { "ALICE", "HOME" }, Codes(o_rows));
            Assert.Equal("'" + _data.Person.Oid + "','" + _data.Address.Oid + "'", s_types);

            ArrayList o_types = new ArrayList();
            GenericObjectClass.GetTypesCascading(o_types, _data.Person.Oid, Section);
            Assert.Equal(new ArrayList { _data.Person.Oid, _data.Address.Oid }, o_types);

            List<string> o_referenced = new List<string>();
            // Returns true and collects, as strings, the ids of objects that ALICE references
            // through attributes, which here is only HOME.
            Assert.True(GenericObjectClass.GetAttributesOfObjectCascading(_data.Alice.Oid, o_referenced, Section));
            Assert.Equal(new List<string> { _data.Home.Oid.ToString() }, o_referenced);
        }

        [Fact]
        public void ExternalIdAndCodeFiltersBothApply()
        {
            // BOB has ExternalB but no "LIC" in its code, and ALICE has the code but ExternalA, so
            // the two filters together leave nothing.
            Assert.Equal(0, GenericObjectClass.GetObjectsByType(Section, _data.ExternalB.ToString(), "PERSON", "LIC").Count);
        }

        [Fact]
        public void UserObjectsOfATypeReachingNoOtherTypeAreFound()
        {
            string s_types;
            // ADDRESS reaches no other type, so the walk stops at ADDRESS itself and still returns
            // the user's HOME.
            DataTable o_rows = GenericObjectClass.GetAllObjectsOidsByUserAndTypeCascading(out s_types, Section, "ADDRESS", _data.User.ToString(), 10);
            Assert.Equal(new List<string> { "HOME" }, Codes(o_rows));
            Assert.Equal("'" + _data.Address.Oid + "'", s_types);
        }

        [Fact]
        public void ATypeReferringToItselfIsWalkedOnce()
        {
            // Adds a type to the shared fixture but no object, so the three-object counts in the
            // other tests stay valid.
            GenericType o_node = Model.Type("NODE");
            Model.Attribute(o_node, "PARENTNODE", o_node);
            ArrayList o_types = new ArrayList();
            GenericObjectClass.GetTypesCascading(o_types, o_node.Oid, Section);
            Assert.Equal(new ArrayList { o_node.Oid }, o_types);
        }

        [Fact]
        public void ObjectRowsCarryTheirTypeAndParent()
        {
            // The filter is a SQL fragment appended to the query. It must start with AND and use
            // the GOC alias.
            DataTable o_rows = GenericObjectClass.GetAllObjectsByClassAndType(Section, "AND GOC.GNC_OI_ID='" + _data.Vip.Oid + "'");
            Assert.Equal(new List<string> { "ALICE" }, Codes(o_rows));
            Assert.Equal("PERSON", o_rows.Rows[0]["GTY_SL_NAME"]);
            // With no extra filter each object appears once, because each belongs to one class.
            Assert.Equal(3, GenericObjectClass.GetAllObjectsByClassAndType(Section, string.Empty).Rows.Count);
            // The fragment uses the GTG alias, and the Customer group on PERSON selects ALICE and
            // BOB.
            Assert.Equal(new List<string> { "ALICE", "BOB" }, Codes(GenericObjectClass.GetAllObjectsByTypesGroups(Section, "AND GTG.GTG_OI_IDEXT='" + _data.Customer + "'")));
        }
    }
}
