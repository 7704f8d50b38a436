/*
 * Holds the state shared by every node of a parsed expression tree: source text with index and
 * length, configuration, children, bound variables and a cached Value. Subclasses define how a
 * node evaluates, clears its cache, receives variables and which pattern it reports.
 */
using System;

namespace Expressio.Internal.Base {
    public abstract class ContextBase<ValueType, ConfigurationType> : Interfaces.IContext<ValueType, ConfigurationType> 
        where ConfigurationType : ContextConfigurationBase<ValueType, ConfigurationType> {
        
        protected ContextBase(string source, int index, int length, ConfigurationType configuration = null) {
            this.Source = source;
            this.Index = index;
            this.Length = length;
            this.Configuration = configuration;
        }
        internal VariableContainerBase<ValueType> Variables { get; set; }
        internal Interfaces.IContext<ValueType, ConfigurationType>[] Children { get; set; }
        /// <summary>
        /// IsSynced marks Value as current; subclasses set it after computing Value and clear it in
        /// Invalidate.
        /// </summary>
        public bool IsSynced { get; internal set; }
        public ValueType Value { get; internal set; }
        public string Source { get; internal set; }
        public int Index { get; internal set; }
        public int Length { get; internal set; }
        internal ConfigurationType Configuration { get; set; }
        public abstract ValueType Evaluate();
        public abstract void Invalidate();
        public abstract void SetVariables(VariableContainerBase<ValueType> variables);
        /// <summary>
        /// Returns the raw source text; expression and function nodes override this to rebuild text
        /// from their children.
        /// </summary>
        public override string ToString() {
            return Source;
        }
        public abstract PatternEnum Pattern { get; }
    }
}
