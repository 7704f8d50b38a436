/*
 * Base for parsers that turn a source string into a tree of context nodes using one configuration
 * fixed at construction. Parse returns the root expression node, ParseInternal works on a single
 * node, and AddElementToArray grows a node array one slot at a time.
 */
using System;
using Expressio.Internal.Interfaces;

namespace Expressio.Internal.Base {
    public abstract class ParserBase<ValueType, ConfigurationType, ExpressionContext> : IParser<ValueType, ConfigurationType, ExpressionContext> 
        where ConfigurationType : ContextConfigurationBase<ValueType, ConfigurationType>
        where ExpressionContext : ExpressionContextBase<ValueType, ConfigurationType> {

        public ConfigurationType Configuration { get; private set; }
        public ParserBase(ConfigurationType configuration)
        {
            this.Configuration = configuration;
        }
        public abstract ExpressionContext Parse(string source);
        internal abstract ContextBase<ValueType, ConfigurationType> ParseInternal(ContextBase<ValueType, ConfigurationType> context);
        internal void AddElementToArray(ref ContextBase<ValueType, ConfigurationType>[] array, ContextBase<ValueType, ConfigurationType> element) {
            // A null array counts as empty, so the first call creates a one-element array; each
            // call copies the whole array, e.g. adding a third element copies two.
            Array.Resize(ref array, (array?.Length ?? 0) + 1);
            array[array.Length - 1] = element;
        }
    }
}
