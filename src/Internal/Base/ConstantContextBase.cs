/*
 * Base for constant nodes: it reports the Constant pattern, clears only its own sync flag on
 * invalidation and ignores variables, since a constant has no children to update.
 */
using System;

namespace Expressio.Internal.Base {
    public abstract class ConstantContextBase<ValueType, ConfigurationType> : ContextBase<ValueType, ConfigurationType> 
        where ConfigurationType : ContextConfigurationBase<ValueType, ConfigurationType> {
        
        internal ConstantContextBase(string source, int index, int length, ConfigurationType configuration = null) : base(source, index, length, configuration) { }
        public override PatternEnum Pattern { get { return PatternEnum.Constant; } }
        public override void Invalidate() {
            this.IsSynced = false;
        }
        /// <summary>
        /// Throws unless a value-specific subclass overrides it, as the double ConstantContext
        /// does.
        /// </summary>
        public override ValueType Evaluate() {
            throw new NotImplementedException();
        }
        public override void SetVariables(VariableContainerBase<ValueType> variables) {
        }
    }
}
