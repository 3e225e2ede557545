/*
 * Defines a base exception for pipeline errors and three sealed subclasses that carry no data of
 * their own and get an empty message through the parameterless constructor.
 */
using System;

namespace Melreza.Data.Generic.Pipeline
{
    public class GenericPipelineException : System.Exception
    {
        public GenericPipelineException(string exceptionMessage)
            : base(exceptionMessage) { }

        /// <summary>
        /// Passes string.Empty, so Message is empty rather than the runtime's default text.
        /// </summary>
        public GenericPipelineException()
            : base(string.Empty) { }
    }

    public sealed class PipelineAssemblyNotFound : GenericPipelineException
    {
        public PipelineAssemblyNotFound() { }
    }

    public sealed class PipelineComponentNotFound : GenericPipelineException
    {
        public PipelineComponentNotFound() { }
    }

    public sealed class PipelineComponentNotSupported : GenericPipelineException
    {
        public PipelineComponentNotSupported() { }
    }
}
