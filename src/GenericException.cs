/*
 * Exception types for generic methods: a base type that takes an optional message, defaulting to
 * an empty string, and three sealed subtypes that carry no message and are told apart only by
 * their type.
 */
using System;

namespace Melreza.Data.Generic
{
    public class GenericMethodException : Exception {
        public GenericMethodException(string exceptionMessage)
            : base(exceptionMessage) {
        }

        public GenericMethodException()
            : base(string.Empty) {

        }
    }

    public sealed class MethodAssemblyNotFound : GenericMethodException {
        public MethodAssemblyNotFound()
            : base() {

        }
    }

    public sealed class MethodComponentNotFound : GenericMethodException {
        public MethodComponentNotFound()
            : base() {

        }
    }

    public sealed class MethodComponentNotSupported : GenericMethodException {
        public MethodComponentNotSupported()
            : base() {

        }
    }
}
