/*
 * Base for operator nodes, which resolve their symbol through the configuration's Operators map on
 * first read and cache the result. An operator node has no value of its own, so Evaluate throws;
 * subclasses apply the operator through Execute on an array of operand values instead.
 */
using System;
using Expressio.Internal.Exceptions;

namespace Expressio.Internal.Base {
    public abstract class OperatorContextBase<ValueType, ConfigurationType> : ContextBase<ValueType, ConfigurationType> 
        where ConfigurationType : ContextConfigurationBase<ValueType, ConfigurationType> {
        private OperatorEnum _operator;

        public OperatorContextBase(string source, int index, int length, ConfigurationType configuration = null) : base(source, index, length, configuration) {}
        public override PatternEnum Pattern { get { return PatternEnum.Operator; } }
        public OperatorEnum Operator {
            get {
                // OperatorEnum.None marks the symbol as not yet resolved; the found value is
                // stored, so later reads skip the dictionary lookup.
                if (_operator == OperatorEnum.None) {
                    // A symbol missing from the map throws InvalidContextException with its index
                    // and length.
                    if (Configuration.Operators.ContainsKey(Source)) return _operator = Configuration.Operators[Source];
                    else throw new InvalidContextException($"Operator not found: {Source} (Index: {Index}, Length: {Length}).");
                }
                else return _operator;
            }
            set {
                this._operator = value;
            }
        }
        public override void Invalidate() {
            // Only the cached operator is reset, so the next read of Operator looks Source up
            // again.
            this._operator = OperatorEnum.None;
        }
        public override ValueType Evaluate() {
            throw new InvalidOperationException();
        }
        public override void SetVariables(VariableContainerBase<ValueType> variables) {
        }
        /// <summary>
        /// Subclasses combine entries of parts into result, which is passed by reference so the new
        /// value reaches the caller; consumed is a flag array passed alongside.
        /// </summary>
        internal abstract void Execute(ref ValueType result, bool[] consumed, ValueType[] parts);
    }
}
