/*
 * Tests that generic methods can be attached to types and classes from either side, found again by
 * name or id, detached, and run by loading a class from a plug-in assembly. Method saves a new
 * method row under the shared Section and returns it, so a test can link its Oid to types and
 * classes before anything is read back. Names reduces a returned collection to a sorted list of
 * names, so assertions don't depend on load order. Most assertions read through a freshly
 * constructed instance or a static lookup, so they check stored rows rather than the objects that
 * were just edited.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Melreza.Data.Generic.Tests
{
    /// <summary>Run generic methods from plug-in assemblies.</summary>
    public class MethodTests : IClassFixture<Database>
    {
        /// <summary>
        /// Every object in these tests is created and read through this connection-string section.
        /// </summary>
        private const string Section = Database.Section;
        /// <summary>
        /// This is the simple name of the assembly that defines RecordingMethod. Method rows store
        /// it as the plug-in to load, and PipelineTests reuses it for its components.
        /// </summary>
        internal static readonly string PluginAssembly = typeof(RecordingMethod).Assembly.GetName().Name;

        /// <summary>
        /// IsClassMethod defaults to false. MethodIsDetachedFromTypesAndClasses shows that
        /// DetachMethodFromTypes behaves differently once it is set to true.
        /// </summary>
        internal static GenericMethod Method(string p_s_name, string p_s_assembly, string p_s_className, bool p_b_isClassMethod = false)
        {
            GenericMethod o_method = new GenericMethod(new GenericMethodClass(Section));
            o_method.Name = p_s_name;
            o_method.AssemblyName = p_s_assembly;
            o_method.AssemblyClassName = p_s_className;
            o_method.IsClassMethod = p_b_isClassMethod;
            // The method is saved before it is returned, so its Oid already has a row that types
            // and classes can link to.
            o_method.Save();
            return o_method;
        }

        /// <summary>
        /// Takes a non-generic IEnumerable plus a selector because GetTypes and GetClasses return
        /// different item types, and the caller casts each item. Sorting makes the comparison
        /// independent of row order.
        /// </summary>
        private static List<string> Names(System.Collections.IEnumerable p_o_items, Func<object, string> p_o_name)
        {
            List<string> o_names = new List<string>();
            foreach (object o_item in p_o_items)
                o_names.Add(p_o_name(o_item));
            o_names.Sort();
            return o_names;
        }

        [Fact]
        public void MethodAttachedToTypesAndClassesRunsFromThePlugin()
        {
            // Links are made from both sides. ORDER and ORDERS take the method through AddMethod,
            // while the method itself takes QUOTE and QUOTES through AddType and AddClasse. The
            // reads below expect each side to see links that were created from the other.
            GenericType o_order = Model.Type("ORDER");
            GenericType o_quote = Model.Type("QUOTE");
            GenericClass o_orders = Model.Class("ORDERS");
            GenericClass o_quotes = Model.Class("QUOTES");
            Guid o_customer = Guid.NewGuid();
            GenericMethod o_method = Method("Greet", PluginAssembly, typeof(RecordingMethod).FullName);
            o_order.AddMethod(o_method.Oid);
            // Grouping ORDER under a fresh customer id is what lets LoadGenericMethodsByCustomerID
            // find exactly one method further down.
            o_order.AddGroup(o_customer);
            o_order.Save();
            o_orders.AddMethod(o_method.Oid);
            o_orders.Save();
            o_method.AddType(o_quote.Oid);
            o_method.AddClasse(o_quotes.Oid);
            o_method.Save();

            GenericType o_type = GenericType.GetTypeByName(Section, "ORDER");
            Assert.Equal(1, o_type.GetMethods().Count);
            Assert.Equal(o_method.Oid, o_type.GetMethod("Greet").Oid);
            Assert.Equal("Greet", o_type.GetMethod(o_method.Oid).Name);
            GenericClass o_class = GenericClass.GetClassByName(Section, "QUOTES");
            Assert.Equal(1, o_class.GetMethods().Count);
            Assert.True(o_class.GetMethod("Greet").IsValid);
            Assert.True(o_class.GetMethod(o_method.Oid).IsValid);
            // ExistMethod matches name, assembly and class name together, so changing only the
            // class name to "Other" gives false.
            Assert.True(GenericMethod.ExistMethod(Section, "Greet", PluginAssembly, typeof(RecordingMethod).FullName));
            Assert.False(GenericMethod.ExistMethod(Section, "Greet", PluginAssembly, "Other"));
            Assert.Equal(1, GenericMethodClass.LoadGenericMethodsByCustomerID(o_customer, Section).Count);

            // The lookup is scoped to the ORDER type, but the method found still lists both types
            // and both classes, whichever side created each link.
            GenericMethod o_found = GenericMethod.GetMethodByName(Section, o_type, "Greet");
            Assert.Equal(new List<string> { "ORDER", "QUOTE" }, Names(o_found.GetTypes(), o => ((GenericType)o).Name));
            Assert.Equal(new List<string> { "ORDERS", "QUOTES" }, Names(o_found.GetClasses(), o => ((GenericClass)o).Name));

            Dictionary<string, object> o_parameters = new Dictionary<string, object>();
            // ExecuteMethod lets the plug-in write into the dictionary it is given; the "ran" key
            // is that write. ExecuteStaticMethod instead returns the plug-in's value, so the
            // argument "Ann" comes back as "hello Ann".
            o_found.ExecuteMethod(o_parameters);
            Assert.True(o_parameters.ContainsKey("ran"));
            Assert.Equal("hello Ann", o_found.ExecuteStaticMethod(new object[] { "Ann" }));

            GenericType o_invoice = Model.Type("INVOICE");
            // A second method with the same name "Greet" is attached only to INVOICE.
            // GetMethodByName must pick by type, so INVOICE resolves to o_other while ORDER still
            // resolves to o_method.
            GenericMethod o_other = Method("Greet", PluginAssembly, typeof(RecordingMethod).FullName);
            o_other.AddType(o_invoice.Oid);
            o_other.Save();
            Assert.Equal(o_other.Oid, GenericMethod.GetMethodByName(Section, o_invoice, "Greet").Oid);
            Assert.Equal(o_method.Oid, GenericMethod.GetMethodByName(Section, o_type, "Greet").Oid);
            // Indexing MethodsType with an unknown Guid is expected to give null rather than
            // throw.
            Assert.Null(o_type.MethodsType[Guid.NewGuid()]);
        }

        [Fact]
        public void MethodIsDetachedFromTypesAndClasses()
        {
            GenericType o_type = Model.Type("CART");
            GenericClass o_class = Model.Class("CARTS");
            GenericMethod o_method = Method("Empty", PluginAssembly, typeof(RecordingMethod).FullName);
            o_method.AddType(o_type.Oid);
            o_method.AddClasse(o_class.Oid);
            o_method.Save();

            // With IsClassMethod false, which is Method's default, DetachMethodFromTypes leaves
            // the type link in place, so the count stays 1. DetachMethodFromClasses removes the
            // class link.
            o_method.DetachMethodFromTypes();
            o_method.DetachMethodFromClasses();
            o_method.Save();
            Assert.Equal(1, new GenericMethod(o_method.Oid, Section).GetTypes().Count);
            Assert.Equal(0, new GenericMethod(o_method.Oid, Section).GetClasses().Count);

            GenericMethod o_read = new GenericMethod(o_method.Oid, Section);
            // Once IsClassMethod is true on a reloaded copy, DetachMethodFromTypes does remove the
            // type link.
            o_read.IsClassMethod = true;
            o_read.DetachMethodFromTypes();
            o_read.Save();
            Assert.Equal(0, new GenericMethod(o_method.Oid, Section).GetTypes().Count);

            // These links are added from the type and class side and then removed with
            // DeleteMethod on fresh reads. Each change needs its own Save before the next read can
            // see it.
            o_type.AddMethod(o_method.Oid);
            o_type.Save();
            o_class.AddMethod(o_method.Oid);
            o_class.Save();
            GenericType o_readType = new GenericType(o_type.Oid, Section);
            o_readType.DeleteMethod(o_method.Oid);
            o_readType.Save();
            GenericClass o_readClass = new GenericClass(o_class.Oid, Section);
            o_readClass.DeleteMethod(o_method.Oid);
            o_readClass.Save();
            Assert.Equal(0, new GenericType(o_type.Oid, Section).GetMethods().Count);
            Assert.Equal(0, new GenericClass(o_class.Oid, Section).GetMethods().Count);

            // The links are added on one reloaded instance and deleted on another, so DeleteType
            // and DeleteClasse must work on rows loaded from storage, not only on additions made
            // in memory.
            o_read = new GenericMethod(o_method.Oid, Section);
            o_read.AddType(o_type.Oid);
            o_read.AddClasse(o_class.Oid);
            o_read.Save();
            o_read = new GenericMethod(o_method.Oid, Section);
            o_read.DeleteType(o_type.Oid);
            o_read.DeleteClasse(o_class.Oid);
            o_read.Save();
            Assert.Equal(0, new GenericMethod(o_method.Oid, Section).GetTypes().Count);
            Assert.Equal(0, new GenericMethod(o_method.Oid, Section).GetClasses().Count);
        }

        [Fact]
        public void AMethodRunByTwoCallersAtOnceIsLoadedForBoth()
        {
            Guid o_method = Method("Gated", PluginAssembly, typeof(GatedPlugin).FullName).Oid;
            // Gate is a static barrier for two participants, and both runs below share it.
            GatedPlugin.Gate = new System.Threading.Barrier(2);

            System.Threading.Tasks.Task[] o_runs = new System.Threading.Tasks.Task[2];
            for (int i = 0; i < o_runs.Length; i++)
                o_runs[i] = System.Threading.Tasks.Task.Run(() => new GenericMethod(o_method, Section).ExecuteMethod(new Dictionary<string, object>()));
            // WaitAll rethrows a failure from either task as an AggregateException, so the test
            // passes only if both runs finish without error.
            System.Threading.Tasks.Task.WaitAll(o_runs);
        }

        [Fact]
        public void PluginThatCannotBeUsedRaisesItsError()
        {
            Dictionary<string, object> o_parameters = new Dictionary<string, object>();

            // Three distinct failures are expected. A missing assembly file gives
            // FileNotFoundException, a class name absent from the plug-in gives
            // MethodComponentNotFound, and a class that exists but is not usable gives
            // MethodComponentNotSupported.
            Assert.Throws<FileNotFoundException>(() => Method("Run", "Missing.Plugins", "Any").ExecuteMethod(o_parameters));
            Assert.Throws<MethodComponentNotFound>(() => Method("Run", PluginAssembly, "Missing.Class").ExecuteMethod(o_parameters));
            Assert.Throws<MethodComponentNotSupported>(() => Method("Run", PluginAssembly, typeof(NotAPlugin).FullName).ExecuteMethod(o_parameters));
            // No failing run may have written anything into the shared parameter dictionary.
            Assert.Empty(o_parameters);
        }
    }
}
