using System;

namespace Expressio.Internal.Exceptions
{
    /// <summary>
    /// Thrown when a context cannot be evaluated: an unknown function, variable or operator, or a
    /// malformed expression.
    /// </summary>
    public class InvalidContextException : Exception
    {
        public InvalidContextException(string message) : base(message) { }

    } // InvalidContextException

} // Expressio.Internal.Exceptions
