using System;

namespace Expressio.Internal.Exceptions
{
    /// <summary>
    /// Thrown by a function that is called wrongly, such as with a wrong argument count; the
    /// message names the function.
    /// </summary>
    public class FunctionException : Exception
    {
        public FunctionException(string function, string message) : base($"{function}: {message}") { }

    } // FunctionException

} // Expressio.Internal.Exceptions
