using System;
using Expressio.Internal.Base;

namespace Expressio.Internal.Interfaces
{
    /// <summary>
    /// The expression type is bound to the same value and configuration types, so a parser yields a
    /// context tree that fits its configuration.
    /// </summary>
    internal interface IParser<ValueType, ConfigurationType, ExpressionContext> where ConfigurationType : ContextConfigurationBase<ValueType, ConfigurationType> where ExpressionContext : ExpressionContextBase<ValueType, ConfigurationType>
    {
        /// <summary>
        /// Parses the given source and returns a <see cref="ExpressionContext" />.
        /// </summary>
        /// <param name="source">Base string to be parsed.</param>
        /// <returns>A <see cref="ExpressionContext" /> representing the parsed source.</returns>
        ExpressionContext Parse(string source);
    }
}
