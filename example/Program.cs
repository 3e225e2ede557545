/*
 * Sets up the data layer and then runs a scripted walk through the generic model, printing each
 * result. It registers the SQL Server factory, points DataDirectory at the base folder and runs
 * Generic.sql when Generic.db is missing. Main then reuses or creates types and attributes by
 * name, saves two labelled objects, groups them in a class, and attaches a method and a pipeline
 * to SHIRT. A clock stamp suffixes the names of new records so that repeated runs do not reuse
 * them. DescribeMethod and LabelCheck are reached only through the assembly and full type names
 * that Main stores on the saved method and pipeline component.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using Melreza.Data.Generic;
using Melreza.Data.Generic.Helper;
using Melreza.Data.Generic.Pipeline;
using SqlServer.StandIn;

namespace Melreza.Example
{
    /// <summary>
    /// Plays the library's caller: registers the SQL Server stand-in, creates Generic.db from the schema
    /// when absent, and runs each job once on data it makes, printing what it gets back.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Name of the configuration connection string, passed to every library call and read by
        /// CreateDatabase.
        /// </summary>
        private const string Section = "GENERIC";
        private static readonly CultureInfo French = new CultureInfo("fr-FR");
        private static readonly CultureInfo English = new CultureInfo("en-US");

        public static void Main()
        {
            // Must come before any lookup of a factory by provider name, such as the one in TDAL's
            // constructor.
            DbProviderFactories.RegisterFactory(SqlServerFactory.ProviderName, SqlServerFactory.Instance);
            AppDomain.CurrentDomain.SetData("DataDirectory", AppContext.BaseDirectory);
            // The script runs only when the file is absent, so an existing Generic.db is left as
            // it is.
            if (!File.Exists(Path.Combine(AppContext.BaseDirectory, "Generic.db")))
                CreateDatabase(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Generic.sql")));
            // Time of day to the millisecond, e.g. 14:03:07.250 gives "140307250".
            string s_run = DateTime.Now.ToString("HHmmssfff");
            Guid o_shop = Guid.NewGuid();

            // Types: a SHIRT is a GARMENT, and gets its attributes
            GenericType o_text = Type("STRING", null, true);
            GenericType o_garment = Type("GARMENT", null, false);
            GenericType o_shirt = Type("SHIRT", o_garment, false);
            GenericAttribute o_material = Attribute(o_garment, "MATERIAL", o_text);
            GenericAttribute o_label = Attribute(o_shirt, "LABEL", o_text);
            Console.WriteLine("Type SHIRT, parent " + o_shirt.GetParentType().Name + ", " + new GenericType(o_shirt.Oid, Section).GetAttributes(true).Count + " attributes with its parent's");

            // Objects with values in two languages
            GenericObject o_blue = Shirt(o_shirt, "BLUE-" + s_run, o_shop, "chemise bleue", "blue shirt");
            GenericObject o_red = Shirt(o_shirt, "RED-" + s_run, o_shop, "chemise rouge", "red shirt");
            // A second instance built from the blue shirt's Oid; the method and the pipeline below
            // run on this one.
            GenericObject o_read = new GenericObject(o_blue.Oid, Section);
            Console.WriteLine("Object " + o_read.Code + ": " + o_read.GetAttribute("LABEL", French) + " / " + o_read.GetAttribute("LABEL", English));

            // A query
            Console.WriteLine("Query: " + GenericObjectClass.GetAllObjectsByTypeAndOIDExt(Section, o_shirt.Oid, o_shop).Count + " shirts of this shop");

            // A class holding the objects
            GenericClass o_summer = new GenericClass(new GenericClassClass(Section));
            o_summer.Name = "SUMMER-" + s_run;
            // Objects are added by Oid, which is why Shirt saves each one before returning it.
            o_summer.AddObject(o_blue.Oid);
            o_summer.AddObject(o_red.Oid);
            o_summer.Save();
            Console.Write("Class " + o_summer.Name + ":");
            // The class is looked up by Name, so the stamp in the name keeps this run's class
            // apart from earlier ones.
            foreach (GenericObject o_object in GenericClass.GetObjects(Section, o_summer.Name))
                Console.Write(" " + o_object.Code);
            Console.WriteLine();

            // A method from this program's plug-in class
            GenericMethod o_method = new GenericMethod(new GenericMethodClass(Section));
            o_method.Name = "Describe-" + s_run;
            o_method.AssemblyName = typeof(DescribeMethod).Assembly.GetName().Name;
            o_method.AssemblyClassName = typeof(DescribeMethod).FullName;
            // Saved before AddMethod so that the link uses the method's Oid; the SHIRT type is
            // saved again to keep the link.
            o_method.Save();
            o_shirt.AddMethod(o_method.Oid);
            o_shirt.Save();
            Dictionary<string, object> o_parameters = new Dictionary<string, object>();
            // DescribeMethod casts this entry to GenericObject and writes its answer under
            // "result" in the same dictionary, which the next lines read.
            o_parameters["object"] = o_read;
            // SHIRT and the method are looked up again by name, not taken from o_shirt and
            // o_method.
            GenericType.GetTypeByName(Section, "SHIRT").GetMethod(o_method.Name).ExecuteMethod(o_parameters);
            Console.WriteLine("Method: " + o_parameters["result"]);

            // A pipeline from this program's plug-in component
            GenericPipeline o_pipeline = Pipeline("CHECK-" + s_run);
            o_shirt.AddPipeline(o_pipeline.Oid);
            o_shirt.Save();
            o_summer.AddPipeline(o_pipeline.Oid);
            o_summer.Save();
            // The same pipeline runs three ways: by name on the object, by Oid on the object and
            // by Oid on the class. LabelCheck warns only when the French LABEL is null, and this
            // shirt was saved with "chemise bleue".
            Console.WriteLine("Pipeline on " + o_read.Code + ": " + GenericPipeline.ExecutePipelineGeneric(o_read, o_pipeline.Name)
                + ", by id: " + o_read.ExecutePipeline(o_pipeline.Oid) + ", on the class: " + o_summer.ExecutePipeline(o_pipeline.Oid));

            // A product's contents
            Guid o_product = Guid.NewGuid();
            // Two separate ProductContents share one product Guid, type name and culture. Each
            // adds a French value for one attribute Oid: LABEL from SHIRT, then MATERIAL from
            // GARMENT.
            new ProductContents(o_product, "SHIRT", French).AddContentToProduct(o_label.Oid, "chemise", French);
            new ProductContents(o_product, "SHIRT", French).AddContentToProduct(o_material.Oid, "lin", French);
            Console.Write("Product contents:");
            foreach (DataRow o_row in ProductContents.GetContents(o_product, "SHIRT", French).Rows)
                Console.Write(" " + o_row["GAT_SL_NAME"] + "=" + o_row["GAV_LL_VALUE"]);
            Console.WriteLine();
        }

        private static void CreateDatabase(string p_s_schema)
        {
            using (DbConnection o_connection = SqlServerFactory.Instance.CreateConnection())
            {
                o_connection.ConnectionString = ConfigurationManager.ConnectionStrings[Section].ConnectionString;
                o_connection.Open();
                DbCommand o_command = o_connection.CreateCommand();
                o_command.CommandText = p_s_schema;
                o_command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Only a type that is not found by name gets its name, base flag and parent set and saved.
        /// An existing type keeps its stored values even when the arguments differ.
        /// </summary>
        private static GenericType Type(string p_s_name, GenericType p_o_parent, bool p_b_isBaseType)
        {
            GenericType o_type = GenericType.GetTypeByName(Section, p_s_name);
            if (!o_type.IsValid)
            {
                o_type.Name = p_s_name;
                o_type.IsBaseType = p_b_isBaseType;
                if (p_o_parent != null)
                    o_type.ParentTypeId = p_o_parent.Oid;
                o_type.Save();
            }
            return o_type;
        }

        /// <summary>
        /// Looked up by name and owner Oid; AttributeTypeId is the value type, STRING in Main.
        /// </summary>
        private static GenericAttribute Attribute(GenericType p_o_owner, string p_s_name, GenericType p_o_type)
        {
            GenericAttribute o_attribute = new GenericAttribute(p_s_name, p_o_owner.Oid, Section);
            if (!o_attribute.IsValid)
            {
                o_attribute.TypeId = p_o_owner.Oid;
                o_attribute.Name = p_s_name;
                o_attribute.AttributeTypeId = p_o_type.Oid;
                o_attribute.Save();
            }
            return o_attribute;
        }

        /// <summary>
        /// Always creates a new object. ExternalId holds the shop Guid that the query in Main
        /// passes as its third argument, and LABEL gets one value per culture.
        /// </summary>
        private static GenericObject Shirt(GenericType p_o_type, string p_s_code, Guid p_o_shop, string p_s_french, string p_s_english)
        {
            GenericObject o_object = new GenericObject(Section);
            o_object.TypeId = p_o_type.Oid;
            o_object.Code = p_s_code;
            o_object.ExternalId = p_o_shop;
            o_object.AddAttribute("LABEL", p_s_french, French);
            o_object.AddAttribute("LABEL", p_s_english, English);
            o_object.Save();
            return o_object;
        }

        /// <summary>
        /// Builds one stage with one LabelCheck component. Their ids and the pipeline's Oid are set
        /// before any Save, and the pipeline is saved before its stage.
        /// </summary>
        private static GenericPipeline Pipeline(string p_s_name)
        {
            GenericPipeline o_pipeline = new GenericPipeline(new GenericPipelineClass(Section));
            o_pipeline.Name = p_s_name;
            GenericPipelineStage o_stage = new GenericPipelineStage(o_pipeline.Stages);
            o_stage.StageId = Guid.NewGuid();
            o_stage.PipelineId = o_pipeline.Oid;
            GenericPipelineComponent o_component = new GenericPipelineComponent(o_stage.Components);
            o_component.ComponentId = Guid.NewGuid();
            o_component.PipelineId = o_pipeline.Oid;
            o_component.StageId = o_stage.StageId;
            o_component.Assembly = typeof(LabelCheck).Assembly.GetName().Name;
            o_component.Type = typeof(LabelCheck).FullName;
            o_pipeline.Save();
            o_stage.Save();
            return o_pipeline;
        }
    }

    /// <summary>This program's plug-in method: describes the object it is given.</summary>
    public class DescribeMethod : IGenericMethod
    {
        public void ExecuteObjectMethod(Dictionary<string, object> parameters, StreamWriter logFileStreamWriter)
        {
            GenericObject o_object = (GenericObject)parameters["object"];
            // Gives, for example, "BLUE-140307250 is a SHIRT"; a missing "object" entry throws
            // KeyNotFoundException.
            parameters["result"] = o_object.Code + " is a " + o_object.Type.Name;
        }
    }

    /// <summary>This program's pipeline component: an object needs a French label; the class is checked too.</summary>
    public class LabelCheck : IPipelineComponent
    {
        /// <summary>
        /// Declares that the component also runs on classes, whose step always returns Success.
        /// </summary>
        public bool IsExecuteClass { get { return true; } }

        public GenericPipelineExecutionResult ExecuteObjectMethod(GenericPipelineContext pipeContext, GenericObject obj, StreamWriter logFileStreamWriter)
        {
            return obj.GetAttribute("LABEL", new CultureInfo("fr-FR")) == null ? GenericPipelineExecutionResult.Warning : GenericPipelineExecutionResult.Success;
        }

        public GenericPipelineExecutionResult ExecuteClassMethod(GenericPipelineContext pipeContext, GenericClass group, StreamWriter logFileStreamWriter)
        {
            return GenericPipelineExecutionResult.Success;
        }
    }
}
