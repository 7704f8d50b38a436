/*
 * Base for variable nodes: leaf nodes that keep the variable container they are given and mark
 * their cached value stale, so a derived Evaluate recomputes it; derived types supply Evaluate.
 */
using System;

namespace Expressio.Internal.Base
{
    public abstract class VariableContextBase<ValueType, ConfigurationType> : ContextBase<ValueType, ConfigurationType> 
        where ConfigurationType : ContextConfigurationBase<ValueType, ConfigurationType> {
        
        public VariableContextBase(string source, int index, int length, ConfigurationType configuration = null) : base(source, index, length, configuration) { }
        public override PatternEnum Pattern { get { return PatternEnum.Variable; } }

        public override ValueType Evaluate() {
            throw new NotImplementedException();
        }
        public override void Invalidate() {
            IsSynced = false;
        }
        public override void SetVariables(VariableContainerBase<ValueType> variables) {
            Variables = variables;
            // Invalidate here only clears IsSynced and does not pass on to Children.
            Invalidate();
        }
    }
}
