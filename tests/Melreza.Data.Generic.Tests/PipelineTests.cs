/*
 * Tests that pipelines built from ordered stages of plug-in components run on objects and on
 * classes, and that a run returns the worst component result. Also checks that a throwing
 * component stops the run and is logged, that unloadable components give Error or throw depending
 * on ThrowOnException, and that stages and attachments can be deleted. Pipeline writes one stage
 * with one component per type name and returns a pipeline loaded from storage. The step components
 * record their visits in the static ObjectStep.Visits list, so tests clear it before each run they
 * check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Melreza.Data.Generic.Pipeline;
using Xunit;

namespace Melreza.Data.Generic.Tests
{
    /// <summary>Run pipelines of plug-in components on objects and classes.</summary>
    public class PipelineTests : IClassFixture<Database>
    {
        private const string Section = Database.Section;

        /// <summary>A pipeline with one stage per component, in the order given.</summary>
        internal static GenericPipeline Pipeline(string p_s_name, string p_s_assembly, params string[] p_ts_types)
        {
            // The pipeline is saved first so that its Oid exists for the stages and components to
            // refer to.
            GenericPipeline o_pipeline = new GenericPipeline(new GenericPipelineClass(Section));
            o_pipeline.Name = p_s_name;
            o_pipeline.Save();
            // Pre-increment numbers the stages from 1, and each component takes its stage's order.
            short i_order = 0;
            foreach (string s_type in p_ts_types)
            {
                // The stage is created over the pipeline's Stages and the component over the
                // stage's Components. Saving the stage is the only save that covers the component.
                GenericPipelineStage o_stage = new GenericPipelineStage(o_pipeline.Stages);
                o_stage.StageId = Guid.NewGuid();
                o_stage.PipelineId = o_pipeline.Oid;
                o_stage.Order = ++i_order;
                GenericPipelineComponent o_component = new GenericPipelineComponent(o_stage.Components);
                o_component.ComponentId = Guid.NewGuid();
                o_component.PipelineId = o_pipeline.Oid;
                o_component.StageId = o_stage.StageId;
                o_component.Assembly = p_s_assembly;
                o_component.Type = s_type;
                o_component.Order = i_order;
                o_stage.Save();
            }
            // The pipeline is reloaded by Oid so that its stages come from storage rather than
            // from the objects built here.
            return new GenericPipeline(o_pipeline.Oid, Section);
        }

        /// <summary>
        /// This overload maps each plug-in Type to its full name within PluginAssembly.
        /// </summary>
        private static GenericPipeline Pipeline(string p_s_name, params Type[] p_ts_types)
        {
            return Pipeline(p_s_name, MethodTests.PluginAssembly, Array.ConvertAll(p_ts_types, t => t.FullName));
        }

        [Fact]
        public void PipelineAttachedToTypeAndClassRunsOnObjectsAndClass()
        {
            GenericType o_type = Model.Type("PARCEL");
            GenericClass o_class = Model.Class("PARCELS");
            GenericObject o_first = Model.Object(o_type, "PARCEL-A");
            GenericObject o_second = Model.Object(o_type, "PARCEL-B");
            o_class.AddObject(o_first.Oid);
            o_class.AddObject(o_second.Oid);
            GenericPipeline o_pipeline = Pipeline("AUDIT", typeof(ObjectStep), typeof(ClassStep));
            o_type.AddPipeline(o_pipeline.Oid);
            o_type.Save();
            o_class.AddPipeline(o_pipeline.Oid);
            o_class.Save();
            // Visits is a static list shared by every run, so it is cleared before the visits this
            // test checks.
            ObjectStep.Visits.Clear();

            // The pipeline is run on an object by name, which returns true, and by Oid, which
            // returns Success. Each object goes through ObjectStep and then ClassStep, in stage
            // order.
            Assert.True(GenericPipeline.ExecutePipelineGeneric(new GenericObject(o_first.Oid, Section), "AUDIT"));
            Assert.Equal(GenericPipelineExecutionResult.Success, new GenericObject(o_second.Oid, Section).ExecutePipeline(o_pipeline.Oid));
            Assert.Equal(new[] { "ObjectStep PARCEL-A", "ClassStep PARCEL-A", "ObjectStep PARCEL-B", "ClassStep PARCEL-B" }, ObjectStep.Visits);

            ObjectStep.Visits.Clear();
            // On a class, each stage runs over the members before the next stage starts, and the
            // class stage also runs on the class itself, giving five visits.
            Assert.Equal(GenericPipelineExecutionResult.Success, GenericClass.GetClassByName(Section, "PARCELS").ExecutePipeline(o_pipeline.Oid));
            Assert.Equal(new[] { "ObjectStep PARCEL-A", "ObjectStep PARCEL-B", "ClassStep PARCEL-A", "ClassStep PARCEL-B", "ClassStep PARCELS" }, ObjectStep.Visits);

            GenericType o_readType = GenericType.GetTypeByName(Section, "PARCEL");
            Assert.Equal(1, o_readType.GetPipelines().Count);
            Assert.Equal(o_pipeline.Oid, o_readType.GetPipeline("AUDIT").Oid);
            GenericClass o_readClass = GenericClass.GetClassByName(Section, "PARCELS");
            Assert.Equal(1, o_readClass.GetPipelines().Count);
            Assert.Equal(o_pipeline.Oid, o_readClass.GetPipeline("AUDIT").Oid);
            // An unknown pipeline Oid gives Warning rather than an exception.
            Assert.Equal(GenericPipelineExecutionResult.Warning, new GenericObject(o_first.Oid, Section).ExecutePipeline(Guid.NewGuid()));
        }

        [Fact]
        public void ResultIsTheWorstAndAThrowingComponentEndsTheRunInTheLog()
        {
            GenericObject o_letter = Model.Object(Model.Type("LETTER"), "LETTER-1");
            string s_log = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");
            GenericPipelineContext o_context = new GenericPipelineContext();

            // An error stage and a warning stage together give Error, the worse of the two.
            Assert.Equal(GenericPipelineExecutionResult.Error, Pipeline("STRICT", typeof(ErrorStep), typeof(WarningStep)).Execute(o_context, o_letter));

            ObjectStep.Visits.Clear();
            // With logging on, the run stops at ThrowingStep, so ObjectStep never runs. The log
            // holds the earlier visit and a line with "ERREUR PIPELINE" and the exception's
            // message.
            o_context.LogEnabled = true;
            o_context.LogFileName = s_log;
            GenericPipeline o_fragile = Pipeline("FRAGILE", typeof(WarningStep), typeof(ThrowingStep), typeof(ObjectStep));
            Assert.Equal(GenericPipelineExecutionResult.Error, o_fragile.Execute(o_context, o_letter));
            Assert.Equal(new[] { "WarningStep LETTER-1", "ThrowingStep LETTER-1" }, ObjectStep.Visits);
            string s_text = File.ReadAllText(s_log);
            Assert.Contains("WarningStep LETTER-1", s_text);
            Assert.Contains("ERREUR PIPELINE boom", s_text);

            GenericClass o_letters = Model.Class("LETTERS");
            o_letters.AddObject(o_letter.Oid);
            o_letters.Save();
            // Run on a class, the same pipeline also gives Error. Once ThrowOnException is set,
            // the component's InvalidOperationException reaches the caller for both objects and
            // classes.
            Assert.Equal(GenericPipelineExecutionResult.Error, o_fragile.Execute(o_context, o_letters));
            o_context.ThrowOnException = true;
            Assert.Throws<InvalidOperationException>(() => o_fragile.Execute(o_context, o_letter));
            Assert.Throws<InvalidOperationException>(() => o_fragile.Execute(o_context, o_letters));
        }

        [Fact]
        public void ComponentThatCannotBeLoadedGivesErrorOrItsException()
        {
            GenericObject o_note = Model.Object(Model.Type("NOTE"), "NOTE-1");
            GenericPipelineContext o_throwing = new GenericPipelineContext();
            o_throwing.ThrowOnException = true;

            // Without ThrowOnException, a component type that cannot be found only gives Error.
            // With it, each cause has its own exception: not found, not supported, or a missing
            // assembly file.
            Assert.Equal(GenericPipelineExecutionResult.Error, Pipeline("LOST", MethodTests.PluginAssembly, "Missing.Step").Execute(new GenericPipelineContext(), o_note));
            Assert.Throws<PipelineComponentNotFound>(() => Pipeline("LOST", MethodTests.PluginAssembly, "Missing.Step").Execute(o_throwing, o_note));
            Assert.Throws<PipelineComponentNotSupported>(() => Pipeline("ODD", typeof(NotAPlugin)).Execute(o_throwing, o_note));
            Assert.Throws<FileNotFoundException>(() => Pipeline("FAR", "Missing.Plugins", "Any").Execute(o_throwing, o_note));
        }

        [Fact]
        public void APipelineRunByTwoCallersAtOnceLoadsItsComponentForBoth()
        {
            GenericObject o_memo = Model.Object(Model.Type("MEMO"), "MEMO-1");
            Guid o_pipeline = Pipeline("GATED", typeof(GatedPlugin)).Oid;
            // Gate is a static barrier for two participants, and both runs share it.
            GatedPlugin.Gate = new System.Threading.Barrier(2);

            System.Threading.Tasks.Task<GenericPipelineExecutionResult>[] o_runs = new System.Threading.Tasks.Task<GenericPipelineExecutionResult>[2];
            for (int i = 0; i < o_runs.Length; i++)
                o_runs[i] = System.Threading.Tasks.Task.Run(() => new GenericPipeline(o_pipeline, Section).Execute(new GenericPipelineContext(), o_memo));
            // Result blocks until both runs finish and rethrows any failure, and both runs must
            // report Success.
            Assert.Equal(new[] { GenericPipelineExecutionResult.Success, GenericPipelineExecutionResult.Success }, System.Threading.Tasks.Task.WhenAll(o_runs).Result);
        }

        [Fact]
        public void StagesAndAttachedPipelinesAreDeleted()
        {
            GenericType o_type = Model.Type("TICKET");
            GenericClass o_class = Model.Class("TICKETS");
            GenericPipeline o_pipeline = Pipeline("CLEAN", typeof(ObjectStep), typeof(WarningStep));
            o_type.AddPipeline(o_pipeline.Oid);
            o_type.Save();
            o_class.AddPipeline(o_pipeline.Oid);
            o_class.Save();

            // After the stage is deleted and the pipeline saved, one stage remains, and no
            // component rows are left under the deleted stage's id.
            Guid o_stage = o_pipeline.Stages[0].StageId.Value;
            o_pipeline.DeleteStage(o_stage);
            o_pipeline.Save();
            Assert.Equal(1, new GenericPipeline(o_pipeline.Oid, Section).Stages.Count);
            GenericPipelineComponentClass o_components = new GenericPipelineComponentClass(Section);
            o_components.Load("GST_OI_ID='" + o_stage + "'", string.Empty);
            Assert.Equal(0, o_components.Count);

            GenericType o_readType = new GenericType(o_type.Oid, Section);
            // The pipeline is detached from the type and the class on reloaded copies, and each
            // change is saved before the counts are read.
            o_readType.DeletePipeline(o_pipeline.Oid);
            o_readType.Save();
            GenericClass o_readClass = new GenericClass(o_class.Oid, Section);
            o_readClass.DeletePipeline(o_pipeline.Oid);
            o_readClass.Save();
            Assert.Equal(0, new GenericType(o_type.Oid, Section).GetPipelines().Count);
            Assert.Equal(0, new GenericClass(o_class.Oid, Section).GetPipelines().Count);
            GenericPipeline.InitializeCacheForPipelines(Section);
        }
    }
}
