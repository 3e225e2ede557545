/*
 * Defines a pipeline step with one entry point for a single GenericObject and one for a whole
 * GenericClass, both taking a shared GenericPipelineContext and log writer and returning Success,
 * Warning or Error.
 */
using System.IO;

namespace Melreza.Data.Generic.Pipeline
{
    public enum GenericPipelineExecutionResult
    {
        Success = 1,
        Warning = 2,
        Error = 3
    }

    public interface IPipelineComponent
    {
        bool IsExecuteClass { get; }

        GenericPipelineExecutionResult ExecuteObjectMethod(GenericPipelineContext pipeContext, GenericObject obj, StreamWriter logFileStreamWriter);

        GenericPipelineExecutionResult ExecuteClassMethod(GenericPipelineContext pipeContext, GenericClass group, StreamWriter logFileStreamWriter);
    }
}
