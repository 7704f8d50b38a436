/*
 * Implements the double-valued function, variable and operator contexts of an expression. Function
 * and variable contexts compute a value once and cache it in Value, with IsSynced as the flag. The
 * operator context writes into a result slot supplied by the caller. Functions are looked up in
 * Configuration.Functions by the literal Source, variables in the Variables container, and
 * operators in Configuration.Operations by Operator. Missing names and bad operand layouts throw
 * InvalidContextException, which reports Source, Index and Length.
 */
using System;
using Expressio.Internal;
using Expressio.Internal.Base;
using Expressio.Internal.Exceptions;

namespace Expressio.Double
{
    internal sealed class FunctionContext : FunctionContextBase<double, ContextConfiguration>
    {
        internal FunctionContext(string source, int index, int length, ContextConfiguration configuration = default) : base(source, index, length, configuration) { }

        public override double Evaluate()
        {
            // While IsSynced holds, the cached value is returned and the function is not invoked
            // again.
            if (IsSynced)
            {
                return Value;
            }

            // The whole Source text is the lookup key, so a missing entry fails here before the
            // indexer below is reached.
            if (!Configuration.Functions.ContainsKey(Source))
            {
                throw new InvalidContextException($"Function not found: {Source} (Index: {Index}, Length: {Length})");
            }

            // The Children are handed to the registered delegate as its arguments, and the result
            // is cached until IsSynced is cleared.
            Value = Configuration.Functions[Source].Invoke(Children);
            IsSynced = true;
            return Value;
        }
    }

    internal sealed class VariableContext : VariableContextBase<double, ContextConfiguration>
    {
        internal VariableContext(string source, int index, int length, ContextConfiguration configuration = default) : base(source, index, length, configuration) { }

        public override double Evaluate()
        {
            if (IsSynced)
            {
                return Value;
            }

            // On a failed lookup, Value and IsSynced stay unchanged, so a later call tries the
            // lookup again.
            if (!Variables.TryGet(Source, out double newValue))
            {
                throw new InvalidContextException($"Variable not found: {Source} (Index: {Index}, Length: {Length})");                
            }

            IsSynced = true;
            return Value = newValue;
        }
    }

    internal sealed class OperatorContext : OperatorContextBase<double, ContextConfiguration>
    {
        internal OperatorContext(string source, int index, int length, ContextConfiguration configuration = default) : base(source, index, length, configuration) { }

        /// <summary>
        /// When consumed[0] is true, result already holds the left operand's value and is used in
        /// place of parts[0].
        /// </summary>
        internal override void Execute(ref double result, bool[] consumed, double[] parts)
        {
            // A consumed array that is empty, or whose second flag is already set, means the right
            // operand was used elsewhere.
            if (consumed != default && (consumed.Length < 1 || (consumed.Length >= 2 && consumed[1])))
            {
                throw new InvalidContextException($"Invalid context. Second operand already evaluated. Check the syntax near: {Source} (Index: {Index}, Length: {Length})");
            }

            // Only addition, subtraction and Not may run with a single part; every other operator
            // needs at least two.
            if (parts != default && parts.Length <= 1 && Operator != OperatorEnum.Subtraction && Operator != OperatorEnum.Addition && Operator != OperatorEnum.Not)
            {
                throw new InvalidContextException($"Invalid context. Second operand is missing, the operator requires two operands. Check the syntax near: {Source} (Index: {Index}, Length: {Length})");
            }

            switch (Operator)
            {
                case OperatorEnum.Equal:
                case OperatorEnum.LessThan:
                case OperatorEnum.GreaterThan:
                case OperatorEnum.Multiplication:
                case OperatorEnum.Division:
                case OperatorEnum.Power:
                    // For example, with consumed[0] true, result 6 and parts {2, 4}, the operation
                    // receives {6, 4}; otherwise it receives {2, 4}.
                    result = consumed[0]
                                ? Configuration.Operations[Operator].Invoke(new[] { result, parts[1] })
                                : Configuration.Operations[Operator].Invoke(new[] { parts[0], parts[1] });
                    break;

                case OperatorEnum.Not:
                    // Not is unary and takes the last part, so parts {1, 0} passes {0} to the
                    // operation.
                    result = Configuration.Operations[Operator].Invoke(new[] { parts[parts.Length - 1] });
                    break;

                case OperatorEnum.Addition:
                case OperatorEnum.Subtraction:
                    // A single part makes the sign operator unary, so parts {5} passes {5} to the
                    // operation.
                    if (parts.Length == 1)
                    {
                        result = Configuration.Operations[Operator].Invoke(new[] { parts[0] });
                    }
                    else {
                        result = consumed[0]
                                    ? Configuration.Operations[Operator].Invoke(new[] { result, parts[1] })
                                    : Configuration.Operations[Operator].Invoke(new[] { parts[0], parts[1] });
                    }
                    break;

                case OperatorEnum.And:
                case OperatorEnum.Or:
                    // Logic operators never chain on result; they always take parts[0] and
                    // parts[1] and reject a left operand that was already consumed.
                    if (consumed[0])
                    {
                        throw new InvalidContextException($"Invalid context. First logic operand already consumed. Check the syntax near: {Source} (Index: {Index}, Length: {Length})");
                    }

                    result = Configuration.Operations[Operator].Invoke(new[] { parts[0], parts[1] });
                    break;
            }
        }
    }
}
