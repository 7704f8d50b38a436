using System;
using Expressio.Internal.Base;

namespace Expressio.Internal.Interfaces
{
    /// <summary>
    /// Represents the structure and behavior for an Execution Context to be implemented.
    /// </summary>
    /// <typeparam name="ValueType">Type of the value to be executed in the context</typeparam>
    /// <typeparam name="ConfigurationType">Configuration used for the context</typeparam>
    public interface IContext<ValueType, ConfigurationType> where ConfigurationType : ContextConfigurationBase<ValueType, ConfigurationType>
    {
        /// <summary>
        /// Represents a literal part of the expression used to determine the type of context.
        /// </summary>
        string Source { get; }

        /// <summary>
        /// Represents the position of the literal in the original string expression.
        /// </summary>
        int Index { get; }

        /// <summary>
        /// Represents the length of the literal in the original string expression.
        /// </summary>
        int Length { get; }

        /// <summary>
        /// Represents if the context has been synced.
        /// </summary>
        bool IsSynced { get; }

        /// <summary>
        /// Represents the pattern used for the context.
        /// </summary>
        PatternEnum Pattern { get; }

        /// <summary>
        /// Represents the current value of the context.
        /// </summary>
        ValueType Value { get; }

        /// <summary>
        /// Executes the current context and returns its value.
        /// </summary>
        /// <returns>A <see cref="ValueType" /> representing the current value.</returns>
        ValueType Evaluate();

        /// <summary>
        /// Flags the context to resync by executing the evaluation again.
        /// </summary>
        void Invalidate();

        /// <summary>
        /// Sets a VariableContainerBase and invalidates the current context.
        /// </summary>
        /// <param name="variables">VariableContainer used by the context.</param>
        void SetVariables(VariableContainerBase<ValueType> variables);

        /// <summary>
        /// Gets the textual representation of this context.
        /// </summary>
        /// <returns>A <see cref="string" /> representing the necessary value of this context.</returns>
        string ToString();
    }
}
