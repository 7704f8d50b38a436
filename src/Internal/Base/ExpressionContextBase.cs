/*
 * Base for grouped nodes whose children are the operands and operators, or the argument parts,
 * inside a pair of parentheses. Invalidation and variable binding cascade through the whole
 * subtree, and ToString rebuilds text from the children instead of returning Source.
 */
using System;
using System.Linq;

namespace Expressio.Internal.Base {
    public abstract class ExpressionContextBase<ValueType, ConfigurationType> : ContextBase<ValueType, ConfigurationType> 
        where ConfigurationType : ContextConfigurationBase<ValueType, ConfigurationType> {
        
        public ExpressionContextBase(string source, int index, int length, ConfigurationType configuration = null) : base(source, index, length, configuration) {}
        public override PatternEnum Pattern { get { return PatternEnum.Expression; } }
        public override ValueType Evaluate() {
            throw new NotImplementedException();
        }
        public override void Invalidate() {
            IsSynced = false;
            for (int i = 0; i < (Children?.Length ?? 0); i++) Children[i].Invalidate();
        }
        public override void SetVariables(VariableContainerBase<ValueType> variables) {
            Variables = variables;
            for (int i = 0; i < (Children?.Length ?? 0); i++) Children[i].SetVariables(variables);
            // Runs after every child has the new container, so every cached value in the subtree
            // is cleared and the next Evaluate recomputes.
            Invalidate();
        }
        public override string ToString() {
            // A node without children yields null, not "()".
            if ((Children?.Length ?? 0) == 0) return null;
            bool hasOperator = false;
            // The assignment in the condition records whether this child is an operator and stops
            // at the first one found.
            foreach (var child in Children) if (hasOperator = child.Pattern == PatternEnum.Operator) break;
            // With an operator the children are concatenated, e.g. 1, +, 2 gives (1+2); without
            // one they are joined by ';', e.g. (1;2).
            return "(" + string.Join(hasOperator ? string.Empty : ";", Children.AsEnumerable()) + ")";
        }
    }
}
