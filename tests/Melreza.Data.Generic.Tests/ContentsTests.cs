/*
 * Tests the five content services for external entities (products, categories, customers, sales
 * and orders). Each service ties an outside Guid to a generic object of the ENTITY type and stores
 * attribute values on it per language. ContentsData builds the type model and two images once, and
 * every test shares that fixture. Because each test uses fresh Guids, tests do not see one
 * another's entities. Values are written through the AddContentTo methods and read back through
 * new instances and static Get methods. The checks cover the typed value columns, overwriting,
 * deletion and language separation, and they confirm that one external id maps to one object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Melreza.Data.Generic.Helper;
using Melreza.Data.Generic.Services;
using Xunit;

namespace Melreza.Data.Generic.Tests
{
    /// <summary>
    /// The contents model: an ENTITY type with a name, a price, a date, a stock and images (two IMAGE objects with a URL).
    /// </summary>
    public class ContentsData : Database
    {
        /// <summary>
        /// Tests refer to these attributes and objects by their Oid; the fields are filled once in
        /// the constructor and never reassigned.
        /// </summary>
        public readonly GenericType Entity;
        public readonly GenericAttribute Name, Price, Launch, Stock, Images, Paid;
        public readonly GenericObject Front, Back;

        public ContentsData()
        {
            // STRING and the other value types are created with the extra true argument, while
            // IMAGE and ENTITY are created without it.
            GenericType o_text = Model.Type("STRING", null, true);
            GenericType o_image = Model.Type("IMAGE");
            Model.Attribute(o_image, "URL", o_text);
            Entity = Model.Type("ENTITY");
            Name = Model.Attribute(Entity, "NAME", o_text);
            Price = Model.Attribute(Entity, "PRICE", Model.Type("DECIMAL", null, true));
            Launch = Model.Attribute(Entity, "LAUNCH", Model.Type("DATE", null, true));
            Stock = Model.Attribute(Entity, "STOCK", Model.Type("INT", null, true));
            // The value of IMAGES is set to ImageIds in the tests, and GetImages then resolves it
            // to the URL values of the two IMAGE objects.
            Images = Model.Attribute(Entity, "IMAGES", o_image, "0,n");
            Paid = Model.Attribute(Entity, "PAID", Model.Type("BOOL", null, true));
            // Both images are created and saved once per fixture, so every test sees the same
            // FRONT and BACK objects.
            Front = Image("FRONT", "front.png");
            Back = Image("BACK", "back.png");
        }

        /// <summary>
        /// Creates an IMAGE object with the given code, sets its URL in French and saves it, so
        /// GetImage can later read the URL by the object's id.
        /// </summary>
        private static GenericObject Image(string p_s_code, string p_s_url)
        {
            GenericObject o_image = Model.Object(GenericType.GetTypeByName(Section, "IMAGE"), p_s_code);
            o_image.AddAttribute("URL", p_s_url, Model.French);
            o_image.Save();
            return o_image;
        }

        /// <summary>
        /// Both image ids joined by ';' in front-then-back order, the text stored as the IMAGES
        /// value.
        /// </summary>
        public string ImageIds
        {
            get { return Front.Oid + ";" + Back.Oid; }
        }
    }

    /// <summary>Read and write the contents of an external entity, one service after the other.</summary>
    public class ContentsTests : IClassFixture<ContentsData>
    {
        private readonly ContentsData _data;
        /// <summary>
        /// A fixed date, so the equality checks on GAV_DT_VALUE compare exactly.
        /// </summary>
        private static readonly DateTime Launch = new DateTime(2024, 3, 1);

        public ContentsTests(ContentsData p_o_data)
        {
            _data = p_o_data;
        }

        /// <summary>
        /// Converts with the invariant culture so decimals and dates give the same text on any
        /// machine, then sorts so row order does not matter.
        /// </summary>
        private static List<string> Values(DataTable p_o_rows, string p_s_column)
        {
            List<string> o_values = new List<string>();
            foreach (DataRow o_row in p_o_rows.Rows)
                o_values.Add(Convert.ToString(o_row[p_s_column], System.Globalization.CultureInfo.InvariantCulture));
            o_values.Sort();
            return o_values;
        }

        [Fact]
        public void AddContentCreatesTheEntityAddsAValueAndUpdatesItInItsLanguage()
        {
            // The first instance is built with the type name and the second with the type's Oid;
            // both reach the same entity, so the value added by the first is read by the second.
            Guid o_product = Guid.NewGuid();
            new ProductContents(o_product, "ENTITY", Model.French).AddContentToProduct(_data.Name.Oid, "Chaise", Model.French);
            ProductContents o_contents = new ProductContents(o_product, _data.Entity.Oid, Model.French);
            Assert.Equal("Chaise", o_contents.GetContent(_data.Name.Oid));

            o_contents.AddContentToProduct(_data.Price.Oid, 12.5m, Model.French);
            // Adding NAME again replaces the value: the reread gives Fauteuil, not both values.
            o_contents.AddContentToProduct(_data.Name.Oid, "Fauteuil", Model.French);

            ProductContents o_read = new ProductContents(o_product, "ENTITY", Model.French);
            Assert.Equal("Fauteuil", o_read.GetContent(_data.Name.Oid));
            Assert.Equal(12.5m, o_read.GetContent(_data.Price.Oid));
            // The same product read in English has no rows, since values are kept per language.
            Assert.Equal(0, new ProductContents(o_product, "ENTITY", Model.English).GetContents().Rows.Count);

            // Deleting PRICE removes it, so a new instance reads null for it.
            o_read.DeleteContentFromProduct(_data.Price.Oid);
            Assert.Null(new ProductContents(o_product, "ENTITY", Model.French).GetContent(_data.Price.Oid));
        }

        [Fact]
        public void ProductContentsAndImagesAreRead()
        {
            Guid o_product = Guid.NewGuid();
            // Two separate instances write to the same product, and the two values end up on one
            // object: two rows, IMAGES and LAUNCH, whose object id is taken from the first row.
            new ProductContents(o_product, "ENTITY", Model.French).AddContentToProduct(_data.Images.Oid, _data.ImageIds, Model.French);
            new ProductContents(o_product, "ENTITY", Model.French).AddContentToProduct(_data.Launch.Oid, Launch, Model.French);
            DataTable o_rows = ProductContents.GetContents(o_product, "ENTITY", Model.French);
            Guid o_object = (Guid)o_rows.Rows[0]["GNO_OI_ID"];

            Assert.Equal(new List<string> { "IMAGES", "LAUNCH" }, Values(o_rows, "GAT_SL_NAME"));
            Assert.Equal(Launch, new ProductContents(o_product, "ENTITY", Model.French).GetContent(_data.Launch.Oid));
            Assert.Equal(2, ProductContents.GetContents(o_product, _data.Entity.Oid, Model.French).Rows.Count);
            // A list that also holds a string which is not a Guid still returns the two rows; that
            // entry adds nothing and raises no error.
            Assert.Equal(2, ProductContents.GetContents(new List<string> { o_product.ToString(), "not an id" }, "ENTITY", Model.French).Rows.Count);
            // GetContent accepts the external id as text or the generic object's id; both give the
            // same two rows.
            Assert.Equal(2, ProductContents.GetContent(o_product, o_product.ToString(), Model.French).Rows.Count);
            Assert.Equal(2, ProductContents.GetContent(o_product, o_object, Model.French).Rows.Count);
            Assert.Equal(new List<string> { "front.png" }, Values(ProductContents.GetImage(_data.Front.Oid, Model.French), "GAV_LL_VALUE"));
            // GetImages resolves the ids held in IMAGES into URL rows, both for one product and
            // for a list of product ids; for NAME, which holds no images, it returns null.
            Assert.Equal(new List<string> { "back.png", "front.png" }, Values(ProductContents.GetImages(o_product, "ENTITY", "IMAGES", Model.French), "GAV_LL_VALUE"));
            Assert.Equal(new List<string> { "back.png", "front.png" }, Values(ProductContents.GetImages(new[] { o_product.ToString() }, "ENTITY", "IMAGES", Model.French), "GAV_LL_VALUE"));
            Assert.Null(ProductContents.GetImages(o_product, "ENTITY", "NAME", Model.French));
        }

        [Fact]
        public void CategoryContentsAreWrittenAndRead()
        {
            Guid o_category = Guid.NewGuid();
            // Same pattern as for products: NAME, IMAGES and LAUNCH are added, then LAUNCH is
            // deleted, which leaves two rows.
            new CategoryContents(o_category, _data.Entity.Oid, Model.French).AddContentToCategory(_data.Name.Oid, "Sièges", Model.French);
            CategoryContents o_contents = new CategoryContents(o_category, "ENTITY", Model.French);
            o_contents.AddContentToCategory(_data.Images.Oid, _data.ImageIds, Model.French);
            o_contents.AddContentToCategory(_data.Launch.Oid, Launch, Model.French);
            o_contents.DeleteContentFromCategory(_data.Launch.Oid);

            CategoryContents o_read = new CategoryContents(o_category, "ENTITY", Model.French);
            Assert.Equal("Sièges", o_read.GetContent(_data.Name.Oid));
            Assert.Null(o_read.GetContent(_data.Launch.Oid));
            Guid o_object = (Guid)o_read.GetContents().Rows[0]["GNO_OI_ID"];
            Assert.Equal(2, CategoryContents.GetContents(o_category, "ENTITY", Model.French).Rows.Count);
            Assert.Equal(2, CategoryContents.GetContents(o_category, _data.Entity.Oid, Model.French).Rows.Count);
            Assert.Equal(2, CategoryContents.GetContent(o_category, o_category.ToString(), Model.French).Rows.Count);
            // As for products, GetContent takes either the category id as text or the object id.
            Assert.Equal(2, CategoryContents.GetContent(o_category, o_object, Model.French).Rows.Count);
            Assert.Equal(new List<string> { "back.png" }, Values(CategoryContents.GetImage(_data.Back.Oid, Model.French), "GAV_LL_VALUE"));
            Assert.Equal(2, CategoryContents.GetImages(o_category, "ENTITY", "IMAGES", Model.French).Rows.Count);
            Assert.Equal(2, CategoryContents.GetImages(new[] { o_category.ToString() }, "ENTITY", "IMAGES", Model.French).Rows.Count);
        }

        [Fact]
        public void CustomerContentsAreWrittenAndRead()
        {
            Guid o_customer = Guid.NewGuid();
            // The customer service follows the same flow; PRICE is added then deleted, so NAME and
            // IMAGES remain.
            new CustomerContents(o_customer, _data.Entity.Oid, Model.French).AddContentToCustomer(_data.Name.Oid, "Dupont", Model.French);
            CustomerContents o_contents = new CustomerContents(o_customer, "ENTITY", Model.French);
            o_contents.AddContentToCustomer(_data.Images.Oid, _data.ImageIds, Model.French);
            o_contents.AddContentToCustomer(_data.Price.Oid, 3m, Model.French);
            o_contents.DeleteContentFromCustomer(_data.Price.Oid);

            DataTable o_rows = new CustomerContents(o_customer, _data.Entity.Oid, Model.French).GetContents();
            // The IMAGES value is read back as the raw ImageIds text. The expected list is sorted
            // the same way as Values so the order matches.
            List<string> o_expected = new List<string> { _data.ImageIds, "Dupont" };
            o_expected.Sort();
            Assert.Equal(o_expected, Values(o_rows, "GAV_LL_VALUE"));
            Guid o_object = (Guid)o_rows.Rows[0]["GNO_OI_ID"];
            Assert.Equal(2, CustomerContents.GetContents(o_customer, "ENTITY", Model.French).Rows.Count);
            Assert.Equal(2, CustomerContents.GetContents(o_customer, _data.Entity.Oid, Model.French).Rows.Count);
            Assert.Equal(2, CustomerContents.GetContent(o_customer, o_customer.ToString(), Model.French).Rows.Count);
            Assert.Equal(2, CustomerContents.GetContent(o_customer, o_object, Model.French).Rows.Count);
            Assert.Equal(new List<string> { "front.png" }, Values(CustomerContents.GetImage(_data.Front.Oid, Model.French), "GAV_LL_VALUE"));
            // Unlike products and categories, customer images are looked up by the generic
            // object's id and take no type name.
            Assert.Equal(2, CustomerContents.GetImages(o_object, "IMAGES", Model.French).Rows.Count);
            Assert.Equal(2, CustomerContents.GetImages(new[] { o_object.ToString() }, "IMAGES", Model.French).Rows.Count);
        }

        [Fact]
        public void SaleContentsAreWrittenAndRead()
        {
            Guid o_sale = Guid.NewGuid();
            new SaleContents(o_sale, _data.Entity.Oid, Model.French).AddContentToSale(_data.Name.Oid, "Soldes", Model.French);
            SaleContents o_contents = new SaleContents(o_sale, "ENTITY", Model.French);
            o_contents.AddContentToSale(_data.Images.Oid, _data.ImageIds, Model.French);
            o_contents.AddContentToSale(_data.Launch.Oid, Launch, Model.French);
            // On a SaleContents instance, DeleteContentFromCustomer removes IMAGES, which leaves
            // only LAUNCH and NAME.
            o_contents.DeleteContentFromCustomer(_data.Images.Oid);

            DataTable o_rows = new SaleContents(o_sale, _data.Entity.Oid, Model.French).GetContents();
            Assert.Equal(new List<string> { "LAUNCH", "NAME" }, Values(SaleContents.GetContents(o_sale, "ENTITY", Model.French), "GAT_SL_NAME"));
            Guid o_object = (Guid)o_rows.Rows[0]["GNO_OI_ID"];
            // The LAUNCH row stores its date in GAV_DT_VALUE.
            Assert.Equal(Launch, Find(o_rows, _data.Launch.Oid)["GAV_DT_VALUE"]);
            Assert.Equal(2, SaleContents.GetContents(o_sale, _data.Entity.Oid, Model.French).Rows.Count);
            Assert.Equal(2, SaleContents.GetContent(o_sale, o_sale.ToString(), Model.French).Rows.Count);
            Assert.Equal(2, SaleContents.GetContent(o_sale, o_object, Model.French).Rows.Count);
            Assert.Equal(new List<string> { "front.png" }, Values(SaleContents.GetImage(_data.Front.Oid, Model.French), "GAV_LL_VALUE"));
            // While the sale has no IMAGES value, GetImages returns null. Once IMAGES is added
            // again, it returns the two URL rows.
            Assert.Null(SaleContents.GetImages(o_object, "IMAGES", Model.French));
            new SaleContents(o_sale, "ENTITY", Model.French).AddContentToSale(_data.Images.Oid, _data.ImageIds, Model.French);
            Assert.Equal(2, SaleContents.GetImages(o_object, "IMAGES", Model.French).Rows.Count);
            Assert.Equal(2, SaleContents.GetImages(new[] { o_object.ToString() }, "IMAGES", Model.French).Rows.Count);
        }

        [Fact]
        public void OrderContentsAreWrittenAndRead()
        {
            Guid o_order = Guid.NewGuid();
            // Stock is written as 7 and then 8, and Price is added then deleted. That leaves two
            // rows, NAME and STOCK, with the stock at 8 in GAV_NM_VALUE.
            new OrderContents(o_order, _data.Entity.Oid, Model.French).AddContentToOrder(_data.Name.Oid, "Commande", Model.French);
            OrderContents o_contents = new OrderContents(o_order, "ENTITY", Model.French);
            o_contents.AddContentToOrder(_data.Stock.Oid, 7, Model.French);
            o_contents.AddContentToOrder(_data.Price.Oid, 9.5m, Model.French);
            o_contents.AddContentToOrder(_data.Stock.Oid, 8, Model.French);
            o_contents.DeleteContentFromOrder(_data.Price.Oid);

            DataTable o_rows = new OrderContents(o_order, "ENTITY", Model.French).GetContents();
            Assert.Equal(2, o_rows.Rows.Count);
            Assert.Equal(8, Find(o_rows, _data.Stock.Oid)["GAV_NM_VALUE"]);
            // The object created for the order is coded "Order_" followed by the order's Guid in
            // its default text form.
            Assert.Equal("Order_" + o_order, new GenericObject((Guid)o_rows.Rows[0]["GNO_OI_ID"], Database.Section).Code);
            Assert.Equal(new List<string> { "NAME", "STOCK" }, Values(OrderContents.GetContents(o_order, "ENTITY", Model.French), "GAT_SL_NAME"));
            Assert.Equal(2, OrderContents.GetContents(o_order, _data.Entity.Oid, Model.French).Rows.Count);
        }

        [Fact]
        public void ADateIsStoredAsTheFirstValueByEachService()
        {
            Guid o_category = Guid.NewGuid(), o_product = Guid.NewGuid(), o_customer = Guid.NewGuid(), o_sale = Guid.NewGuid(), o_order = Guid.NewGuid();
            new CategoryContents(o_category, "ENTITY", Model.French).AddContentToCategory(_data.Launch.Oid, Launch, Model.French);
            new ProductContents(o_product, "ENTITY", Model.French).AddContentToProduct(_data.Launch.Oid, Launch, Model.French);
            new CustomerContents(o_customer, "ENTITY", Model.French).AddContentToCustomer(_data.Launch.Oid, Launch, Model.French);
            new SaleContents(o_sale, "ENTITY", Model.French).AddContentToSale(_data.Launch.Oid, Launch, Model.French);
            new OrderContents(o_order, "ENTITY", Model.French).AddContentToOrder(_data.Launch.Oid, Launch, Model.French);

            Assert.Equal(Launch, CategoryContents.GetContents(o_category, "ENTITY", Model.French).Rows[0]["GAV_DT_VALUE"]);
            Assert.Equal(Launch, ProductContents.GetContents(o_product, "ENTITY", Model.French).Rows[0]["GAV_DT_VALUE"]);
            Assert.Equal(Launch, CustomerContents.GetContents(o_customer, "ENTITY", Model.French).Rows[0]["GAV_DT_VALUE"]);
            Assert.Equal(Launch, SaleContents.GetContents(o_sale, "ENTITY", Model.French).Rows[0]["GAV_DT_VALUE"]);
            Assert.Equal(Launch, OrderContents.GetContents(o_order, "ENTITY", Model.French).Rows[0]["GAV_DT_VALUE"]);
        }

        [Fact]
        public void AnOrderStoresABoolOrAnIntAsItsFirstValue()
        {
            Guid o_paid = Guid.NewGuid(), o_counted = Guid.NewGuid();
            new OrderContents(o_paid, "ENTITY", Model.French).AddContentToOrder(_data.Paid.Oid, true, Model.French);
            new OrderContents(o_counted, "ENTITY", Model.French).AddContentToOrder(_data.Stock.Oid, 7, Model.French);
            new OrderContents(o_counted, "ENTITY", Model.French).AddContentToOrder(_data.Stock.Oid, 8, Model.French);

            Assert.Equal(true, OrderContents.GetContents(o_paid, "ENTITY", Model.French).Rows[0]["GAV_BL_VALUE"]);
            Guid o_object = (Guid)OrderContents.GetContents(o_counted, "ENTITY", Model.French).Rows[0]["GNO_OI_ID"];
            Assert.Equal(8, new GenericObject(o_object, Database.Section).GetAttribute(_data.Stock.Oid, Model.French));
        }

        [Fact]
        public void ContentsAddedInTurnOnOneInstanceGoToOneEntity()
        {
            Guid o_category = Guid.NewGuid(), o_product = Guid.NewGuid(), o_customer = Guid.NewGuid(), o_sale = Guid.NewGuid(), o_order = Guid.NewGuid();
            CategoryContents o_categoryContents = new CategoryContents(o_category, "ENTITY", Model.French);
            o_categoryContents.AddContentToCategory(_data.Name.Oid, "Sièges", Model.French);
            o_categoryContents.AddContentToCategory(_data.Price.Oid, 1m, Model.French);
            ProductContents o_productContents = new ProductContents(o_product, "ENTITY", Model.French);
            o_productContents.AddContentToProduct(_data.Name.Oid, "Chaise", Model.French);
            o_productContents.AddContentToProduct(_data.Price.Oid, 2m, Model.French);
            CustomerContents o_customerContents = new CustomerContents(o_customer, "ENTITY", Model.French);
            o_customerContents.AddContentToCustomer(_data.Name.Oid, "Dupont", Model.French);
            o_customerContents.AddContentToCustomer(_data.Price.Oid, 3m, Model.French);
            SaleContents o_saleContents = new SaleContents(o_sale, "ENTITY", Model.French);
            o_saleContents.AddContentToSale(_data.Name.Oid, "Soldes", Model.French);
            o_saleContents.AddContentToSale(_data.Price.Oid, 4m, Model.French);
            OrderContents o_orderContents = new OrderContents(o_order, "ENTITY", Model.French);
            o_orderContents.AddContentToOrder(_data.Name.Oid, "Commande", Model.French);
            o_orderContents.AddContentToOrder(_data.Price.Oid, 5m, Model.French);

            foreach (Guid o_external in new[] { o_category, o_product, o_customer, o_sale, o_order })
            {
                Assert.Equal(1, GenericObjectClass.GetAllObjectsByOIDExt(Database.Section, o_external.ToString()).Count);
                // OrderContents.GetContents reads the two rows for ids written by any of the five
                // services, not only orders.
                Assert.Equal(2, OrderContents.GetContents(o_external, "ENTITY", Model.French).Rows.Count);
            }
        }

        [Fact]
        public void ContentsOfAnUnknownTypeAreNone()
        {
            Guid o_entity = Guid.NewGuid();
            Assert.Null(new CategoryContents(o_entity, "NO SUCH TYPE", Model.French).GetContents());
            Assert.Null(new ProductContents(o_entity, "NO SUCH TYPE", Model.French).GetContents());
            Assert.Null(new CategoryContents(o_entity, "NO SUCH TYPE", Model.French).GetContent(_data.Name.Oid));
            Assert.Null(new ProductContents(o_entity, "NO SUCH TYPE", Model.French).GetContent(_data.Name.Oid));
            Assert.Null(new CustomerContents(o_entity, "NO SUCH TYPE", Model.French).GetContents());
            Assert.Null(new SaleContents(o_entity, "NO SUCH TYPE", Model.French).GetContents());
            Assert.Null(new OrderContents(o_entity, "NO SUCH TYPE", Model.French).GetContents());
        }

        /// <summary>
        /// Returns the row whose GAT_OI_ID equals the attribute id, or null when no row matches.
        /// </summary>
        private static DataRow Find(DataTable p_o_rows, Guid p_o_attribute)
        {
            foreach (DataRow o_row in p_o_rows.Rows)
            {
                if ((Guid)o_row["GAT_OI_ID"] == p_o_attribute)
                    return o_row;
            }
            return null;
        }
    }
}
