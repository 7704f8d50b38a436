/*
 * Base for function-call nodes, where Source holds the function name and the children are the
 * argument nodes. Invalidation and new variables pass down to every argument, and ToString
 * rebuilds the call text from the name and the arguments.
 */
using System;
using System.Linq;

namespace Expressio.Internal.Base {
    public abstract class FunctionContextBase<ValueType, ConfigurationType> : ContextBase<ValueType, ConfigurationType> 
        where ConfigurationType : ContextConfigurationBase<ValueType, ConfigurationType> {

        public FunctionContextBase(string source, int index, int length, ConfigurationType configuration = null) : base(source, index, length, configuration) { }
        public override PatternEnum Pattern { get { return PatternEnum.Function; } }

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
            Invalidate();
        }
        public override string ToString() {
            // A call without children prints as the name followed by empty brackets, e.g. Source
            // "f" gives "f()".
            if (Children == null) return $"{this.Source}()";
            bool multipleArguments = Children.Length > 1;
            // One child is appended as it prints, so sin with an expression child printing (x)
            // gives sin(x); several children are wrapped and joined by ';', e.g. max(a;b).
            return this.Source + (multipleArguments ? "(" : string.Empty) + string.Join(multipleArguments ? ";" : string.Empty, Children.AsEnumerable()) + (multipleArguments ? ")" : string.Empty);
        }
    }
}
