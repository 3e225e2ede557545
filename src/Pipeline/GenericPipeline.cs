/*
 * A persisted pipeline record (id, name, description) that loads its stages on demand and runs
 * every component of every stage against a generic object or a generic class.
 * ExecutePipelineGeneric finds a pipeline by name through the object's type, builds a context from
 * configuration and calls Execute. Execute resolves component instances, opens the optional log,
 * runs the stages and folds the component results into one. Component instances live in a
 * per-pipeline map and in a process-wide map kept in the TDAL persistence pool, so an
 * assembly/type pair already in the pool is not loaded again.
 */
using System;
using System.Collections;
using System.IO;

using Melreza.Data.Generic.Configuration;
using Melreza.Data.Persistance;

namespace Melreza.Data.Generic.Pipeline
{
    public class GenericPipeline : TPersistObject
    {
        #region Properties
        public Guid? PipelineId
        {
            get { return ((Guid?)GetAttribute(GenericPipelineClass.ColumnNames.PipelineId, null)); }
            set
            {
                // Storing DBNull.Value for null means a cleared id is written as a database NULL.
                if (!value.HasValue)
                    SetAttribute(GenericPipelineClass.ColumnNames.PipelineId, DBNull.Value);
                else
                    SetAttribute(GenericPipelineClass.ColumnNames.PipelineId, value);

            }
        }

        public String Name
        {
            // Empty string is the fallback argument; the cast requires the stored value to be a
            // string or null.
            get { return ((String)GetAttribute(GenericPipelineClass.ColumnNames.Name, string.Empty)); }
            set { SetAttribute(GenericPipelineClass.ColumnNames.Name, value); }
        }

        public String Description
        {
            get { return ((String)GetAttribute(GenericPipelineClass.ColumnNames.Description, string.Empty)); }
            set { SetAttribute(GenericPipelineClass.ColumnNames.Description, value); }
        }
        #endregion

        // Flag for object disposal.
        private bool _b_disposed = false;

        /// <summary>
        /// Null until the Stages property is first read; LoadStages then creates and fills it once
        /// per instance.
        /// </summary>
        private GenericPipelineStageClass _stages;
        /// <summary>
        /// Per-pipeline map from "assembly!type" keys to component instances, wrapped with
        /// Hashtable.Synchronized; it stays null until the first Execute.
        /// </summary>
        private Hashtable _loadedComponents = null;
        /// <summary>
        /// Starts as Stream.Null, so writes made while logging is disabled are discarded.
        /// </summary>
        private Stream _logFile = Stream.Null;


        #region Constructeurs
        public GenericPipeline(GenericPipelineClass p_o_Class)
            : base(p_o_Class)
        { }

        public GenericPipeline(Guid p_o_Oid, string p_s_section_name)
            : base(GenericPipelineClass.TableName, GenericPipelineClass.PrimaryKeyName, p_s_section_name, p_o_Oid, "")
        { }

        public GenericPipeline(GenericPipelineClass p_o_Class, Guid p_o_PkValue)
            : base(p_o_Class, p_o_PkValue)
        {

        }
        #endregion



        #region Implementation of IDispose

        protected override void Dispose(bool p_b_disposing)
        {
            if (!_b_disposed)
            {
                try
                {
                    if (p_b_disposing)
                    {
                        // Disposing managed objects.
                    }

                    // Disposing unmanaged objects.

                    _b_disposed = true;
                }
                finally
                {
                    // Calling base class to dispose any ressources.
                    base.Dispose(p_b_disposing);
                }
            }
        }
        #endregion

        #region Méthodes

        public GenericPipelineStageClass Stages
        {
            get
            {
                LoadStages();
                return _stages;
            }
        }

        /// <summary>
        /// Charges the stages list  associated with this Pipeline
        /// </summary>
        private void LoadStages()
        {
            if (_stages == null)
            {
                // The stage collection uses the same configuration section as this pipeline's
                // class. LoadComponent receives the pipeline id column name to link the stages to
                // this record.
                _stages = new GenericPipelineStageClass(Class._s_section_name);
                LoadComponent(_stages, GenericPipelineClass.ColumnNames.PipelineId);
            }
        }

        /// <summary>
        /// Deletes the specified stage of the pipeline
        /// </summary>
        public void DeleteStage(Guid i_StageOid)
        {
            // The stage key is built with the stage id first and this pipeline's Oid second. The
            // stage is deleted straight from that key, without a lookup in the loaded collection.
            LoadStages();
            GenericPipelineStage obj = new GenericPipelineStage(Stages, new object[]{ i_StageOid, Oid});
            obj.Delete();
        }
        /// <summary>
        /// Chargement complet
        /// </summary>
        private void LoadComponents()
        {
            // Reads Stages only for the loading side effect of its getter.
            GenericPipelineStageClass cStages = Stages;
        }

        /// <summary>
        /// Deletes the pipeline after loading its stages
        /// </summary>
        public override void Delete()
        {
            // Stages are loaded into memory before the base deletion runs.
            LoadComponents();
            base.Delete();
        }
        #endregion

        #region Exécution du pipeline

        /// <summary>
        /// Initializes the log file.
        /// </summary>
        /// <param name="pipeContext">The pipe context.</param>
        private void InitializeLogFile(GenericPipelineContext pipeContext) {
            // Reset on each run, so that with logging off, output goes to Stream.Null.
            _logFile = Stream.Null;

            if (pipeContext.LogEnabled) {
                // By default the log is opened for appending, with write access, while other
                // readers may still open it. LogCycled switches to FileMode.Create, which
                // truncates an existing file.
                FileMode enFileMode = FileMode.Append;
                FileAccess enFileAccess = FileAccess.Write;
                FileShare enShare = FileShare.Read;

                if (pipeContext.LogCycled)
                    enFileMode = FileMode.Create;

                // File.Open throws when LogFileName is empty or the path cannot be opened; Execute
                // handles that like any other failure.
                _logFile = File.Open(pipeContext.LogFileName, enFileMode, enFileAccess, enShare);
            }
        }

        /// <summary>
        /// Initializes the loaded components.
        /// </summary>
        private void InitializeLoadedComponents()
        {
            // Read on every call, before the cache check; GetConfiguration throws when the
            // "melreza/generic" section is missing.
            bool bIsDebug = MelrezaGenericConfiguration.GetConfiguration().Pipeline.EnabledPipelineDebug;
            // The map is rebuilt only when it is null or empty, so a pipeline whose stages hold no
            // components scans its stages again on each run.
            if (_loadedComponents == null || _loadedComponents.Count <= 0)
            {
                _loadedComponents = Hashtable.Synchronized(new Hashtable());

                Hashtable hshAllLoaded = null;
                // The process-wide map lives in the persistence pool under a fixed key and is
                // created and registered on first use, so later pipelines reuse instances loaded
                // by earlier ones.
                object oCachedConfig = TDAL._o_PersistancePool.FindObjectInPool("_AllLoadedGenericComponents");
                if (oCachedConfig == null)
                {
                    hshAllLoaded = Hashtable.Synchronized(new Hashtable());
                    TDAL._o_PersistancePool.InsertObjectInPool("_AllLoadedGenericComponents", hshAllLoaded);
                }
                else
                    hshAllLoaded = (Hashtable)oCachedConfig;

                foreach (GenericPipelineStage pipeStage in Stages)
                {
                    foreach (GenericPipelineComponent pipeComponent in pipeStage.Components)
                    {
                        // The key joins assembly and type with "!": assembly "Lib" and type
                        // "Ns.Step" give "Lib!Ns.Step".
                        string assemblyName = pipeComponent.Assembly + "!" + pipeComponent.Type;
                        // A component that appears in several stages, or twice in one stage, is
                        // resolved only once per pipeline.
                        if (!_loadedComponents.ContainsKey(assemblyName))
                        {
                            IPipelineComponent o_component = null;

                            if (hshAllLoaded.ContainsKey(assemblyName)) {
                                o_component = (IPipelineComponent)hshAllLoaded[assemblyName];
                            } else {
                                // Only pairs absent from the pool are loaded, using the configured
                                // debug flag. The new instance is then stored in the pool for
                                // other pipelines.
                                o_component = GenericPipelineComponent.LoadPipelineComponent(pipeComponent.Assembly, pipeComponent.Type, bIsDebug);
                                hshAllLoaded[assemblyName] = o_component;
                            }

                            _loadedComponents.Add(assemblyName, o_component);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Executes the pipeline mixin, with the provided pipeline context.
        /// </summary>
        /// <param name="pipeContext">Context containing the properties for the pipeline execution.</param>
        /// <param name="currentObj">Current generic object</param>
        public GenericPipelineExecutionResult Execute(GenericPipelineContext pipeContext, GenericObject currentObj)
        {
            // These checks run before the try block, so they throw even when ThrowOnException is
            // false.
            if (pipeContext == null)
                throw new ArgumentNullException("pipeContext");
            if (currentObj == null)
                throw new ArgumentNullException("currentObj");

            try
            {
                // Starts at Success and is raised to any larger component result, by the enum's
                // underlying order; with no components it stays Success.
                GenericPipelineExecutionResult enGlobalResult = GenericPipelineExecutionResult.Success;
                // This must run before the loops: it reads Stages, which fills the _stages field
                // that the loops below read directly.
                InitializeLoadedComponents();

                InitializeLogFile(pipeContext);

                // Disposing the writer at the end of the block also closes the underlying stream,
                // so the log file is closed after each run.
                using (StreamWriter streamLogger = new StreamWriter(_logFile))
                {
                    GenericPipelineExecutionResult enLocalResult = GenericPipelineExecutionResult.Error;

                    try {
                        foreach (GenericPipelineStage pipeStage in _stages) {
                            
                            foreach (GenericPipelineComponent pipeComponent in pipeStage.Components) {
                                // Each component receives the shared instance map, the same
                                // context, the target object and the log writer.
                                enLocalResult = pipeComponent.Execute(_loadedComponents, pipeContext, currentObj, streamLogger);
                                if (enLocalResult > enGlobalResult)
                                    enGlobalResult = enLocalResult;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // The failure message is logged and the exception rethrown; disposal of
                        // the using block still flushes and closes the writer on the way out.
                        streamLogger.WriteLine ("\t\t ERREUR PIPELINE {0} ", e.Message);
                        throw;
                    }
              
                    streamLogger.Flush();
                    streamLogger.Close();
                }
                return enGlobalResult;
            }
            catch
            {
                // Any failure lands here, including a missing configuration section or a log file
                // that cannot be opened. It is rethrown when ThrowOnException is set and otherwise
                // reported as Error.
                if (pipeContext.ThrowOnException)
                    throw;

                return GenericPipelineExecutionResult.Error;
            }
        }

        /// <summary>
        /// Executes the pipeline mixin, with the provided pipeline context.
        /// </summary>
        /// <param name="pipeContext">Context containing the properties for the pipeline execution.</param>
        /// <param name="currentClass">Current generic Class</param>
        public GenericPipelineExecutionResult Execute(GenericPipelineContext pipeContext, GenericClass currentClass) {

            if (pipeContext == null)
                throw new ArgumentNullException("pipeContext");
            if (currentClass == null)
                throw new ArgumentNullException("currentClass");

            // Same flow as the object overload; only the target handed to each component differs.
            try {
                GenericPipelineExecutionResult enGlobalResult = GenericPipelineExecutionResult.Success;
                InitializeLoadedComponents();

                InitializeLogFile(pipeContext);

                using (StreamWriter streamLogger = new StreamWriter(_logFile)) {
                    GenericPipelineExecutionResult enLocalResult = GenericPipelineExecutionResult.Error;

                    try {
                        foreach (GenericPipelineStage pipeStage in _stages) {

                            foreach (GenericPipelineComponent pipeComponent in pipeStage.Components) {
                                enLocalResult = pipeComponent.Execute(_loadedComponents, pipeContext, currentClass, streamLogger);
                                if (enLocalResult > enGlobalResult)
                                    enGlobalResult = enLocalResult;
                            }
                        }
                    }
                    catch (Exception e) {
                        streamLogger.WriteLine("\t\t ERREUR PIPELINE {0} ", e.Message);
                        throw;
                    }

                    streamLogger.Flush();
                    streamLogger.Close();
                }
                return enGlobalResult;
            }
            catch {
                if (pipeContext.ThrowOnException)
                    throw;

                return GenericPipelineExecutionResult.Error;
            }
        }

        public static void InitializeCacheForPipelines(string i_section) {
            // Chargement des pipelines 
            GenericPipelineClass pipelines = new GenericPipelineClass(i_section);
            // Loads pipelines, components and stages for the section, in that order. The
            // collection objects are local and are neither returned nor kept here.
            pipelines.Load();

            // Chargement des composants
            GenericPipelineComponentClass components = new GenericPipelineComponentClass(i_section);
            components.Load();

            // Chargement des étapes
            GenericPipelineStageClass oPipelineStageClass = new GenericPipelineStageClass(i_section);
            oPipelineStageClass.Load();
        }

        public static GenericPipeline LoadPipeline(string pipelineName, GenericObject currentObj) {
            GenericPipeline pipeline = currentObj.Type.GetPipeline(pipelineName);
            return pipeline;
        }
        public static bool ExecutePipelineGeneric(GenericObject currentObj, string pipelineName) {

            if (!currentObj.IsValid) throw new ArgumentNullException("Invalid generic object");

            
                GenericPipeline pipeClass = LoadPipeline(pipelineName, currentObj);
                // A pipeline that is not valid yields false without running anything.
                if (pipeClass.IsValid) {
                    GenericPipelineContext pipeContext = new GenericPipelineContext();
                    // Components receive the object's Oid under the "target_id" key of the
                    // context.
                    pipeContext["target_id"] = currentObj.Oid;

                    // Optionnal
                    pipeContext.LogCycled = false;
                    // Logging follows the configured pipeline debug flag. When it is on, the file
                    // is the configured log path plus the pipeline name: pipeline "Import" gives
                    // "Import.log" in that folder, appended to because LogCycled is false.
                    pipeContext.LogEnabled = MelrezaGenericConfiguration.GetConfiguration().Pipeline.EnabledPipelineDebug;
                    if (pipeContext.LogEnabled)
                        pipeContext.LogFileName = System.IO.Path.Combine(MelrezaGenericConfiguration.GetConfiguration().Pipeline.Logs.FilePath, pipelineName + ".log");
                    else
                        pipeContext.LogFileName = string.Empty;
                    // With ThrowOnException set, failures propagate to the caller instead of
                    // becoming Error. This method therefore returns true only for Success and
                    // false for any other returned result.
                    pipeContext.ThrowOnException = true;

                    GenericPipelineExecutionResult pipeResult = pipeClass.Execute(pipeContext, currentObj);
                    return (pipeResult == GenericPipelineExecutionResult.Success);
                }
                else
                {
                        return false;
                }
        }

        #endregion
    }
}
