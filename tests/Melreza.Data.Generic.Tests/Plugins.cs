/*
 * Plug-in classes that the method and pipeline tests load by type name: a method that stamps its
 * parameters, a class implementing both interfaces whose constructor blocks on a shared barrier, a
 * class implementing neither interface, and a family of pipeline steps. All steps share
 * ObjectStep's code and differ only in the class flag or the result they return, so each one
 * records the same text to the static Visits list and the log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Melreza.Data.Generic.Pipeline;

namespace Melreza.Data.Generic.Tests
{
    /// <summary>The caller's plug-in method: marks the parameters it is given.</summary>
    public class RecordingMethod : IGenericMethod
    {
        public void ExecuteObjectMethod(Dictionary<string, object> parameters, StreamWriter logFileStreamWriter)
        {
            // Stores the location of the assembly this instance came from, so a caller can tell
            // which copy of the class actually ran.
            parameters["ran"] = GetType().Assembly.Location;
        }

        public static string Greet(string p_s_name)
        {
            return "hello " + p_s_name;
        }
    }

    /// <summary>A method and pipeline component whose loading waits until two callers load it at once.</summary>
    public class GatedPlugin : IGenericMethod, IPipelineComponent
    {
        /// <summary>
        /// Must be assigned before any GatedPlugin is constructed, because the constructor uses it
        /// without a null check.
        /// </summary>
        public static System.Threading.Barrier Gate;

        public GatedPlugin()
        {
            // The boolean result is ignored, so if the other participant never arrives the
            // constructor still returns after five seconds instead of hanging.
            Gate.SignalAndWait(TimeSpan.FromSeconds(5));
        }

        public bool IsExecuteClass { get { return false; } }

        public void ExecuteObjectMethod(Dictionary<string, object> parameters, StreamWriter logFileStreamWriter)
        {
        }

        public GenericPipelineExecutionResult ExecuteObjectMethod(GenericPipelineContext pipeContext, GenericObject obj, StreamWriter logFileStreamWriter)
        {
            return GenericPipelineExecutionResult.Success;
        }

        public GenericPipelineExecutionResult ExecuteClassMethod(GenericPipelineContext pipeContext, GenericClass group, StreamWriter logFileStreamWriter)
        {
            return GenericPipelineExecutionResult.Success;
        }
    }

    /// <summary>A class that is neither a method nor a pipeline component.</summary>
    public class NotAPlugin
    {
    }

    /// <summary>The caller's pipeline components: each writes what it visits to the log and to <see cref="Visits"/>.</summary>
    public class ObjectStep : IPipelineComponent
    {
        /// <summary>
        /// Static and shared by every subclass and every test, and nothing here clears it, so
        /// entries pile up within one process.
        /// </summary>
        public static readonly List<string> Visits = new List<string>();

        public virtual bool IsExecuteClass { get { return false; } }

        /// <summary>
        /// Subclasses change only this value, so one Visit body can produce success, warning, error
        /// or an exception.
        /// </summary>
        protected virtual GenericPipelineExecutionResult Result { get { return GenericPipelineExecutionResult.Success; } }

        public GenericPipelineExecutionResult ExecuteObjectMethod(GenericPipelineContext pipeContext, GenericObject obj, StreamWriter logFileStreamWriter)
        {
            return Visit(obj.Code, logFileStreamWriter);
        }

        public GenericPipelineExecutionResult ExecuteClassMethod(GenericPipelineContext pipeContext, GenericClass group, StreamWriter logFileStreamWriter)
        {
            return Visit(group.Name, logFileStreamWriter);
        }

        private GenericPipelineExecutionResult Visit(string p_s_name, StreamWriter p_o_log)
        {
            // GetType().Name gives the runtime subclass, so a WarningStep visiting ALICE records
            // "WarningStep ALICE".
            Visits.Add(GetType().Name + " " + p_s_name);
            p_o_log.WriteLine(GetType().Name + " " + p_s_name);
            // Read only after the list and the log are written, so a ThrowingStep still leaves its
            // visit recorded when the exception escapes.
            return Result;
        }
    }

    public class ClassStep : ObjectStep
    {
        public override bool IsExecuteClass { get { return true; } }
    }

    public class WarningStep : ObjectStep
    {
        protected override GenericPipelineExecutionResult Result { get { return GenericPipelineExecutionResult.Warning; } }
    }

    public class ErrorStep : ObjectStep
    {
        protected override GenericPipelineExecutionResult Result { get { return GenericPipelineExecutionResult.Error; } }
    }

    public class ThrowingStep : ObjectStep
    {
        protected override GenericPipelineExecutionResult Result { get { throw new InvalidOperationException("boom"); } }
    }
}
