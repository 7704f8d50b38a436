/*
 * Evaluates one parsed expression node to a double by combining its children, operand contexts
 * separated by operator contexts. Operators are applied in passes by descending enum value, each
 * pass folding neighbouring operands into a running result through OperatorContext.Execute. The
 * outcome is cached in Value and flagged by IsSynced, so repeated calls return it without
 * recomputing.
 */
using Expressio.Internal;
using Expressio.Internal.Base;
using Expressio.Internal.Exceptions;
using Expressio.Internal.Interfaces;
using System;
using System.Collections.Generic;

namespace Expressio.Double
{
    public sealed class ExpressionContext : ExpressionContextBase<double, ContextConfiguration>
    {
        #region [ Constructors ]
        internal ExpressionContext(string source, int index, int length, ContextConfiguration configuration = null) 
            : base(source, index, length, configuration) { }

        #endregion

        #region [ Overriden Operations ]
        public override double Evaluate() 
        {
            // A result cached by an earlier call is returned as is.
            if (IsSynced)
                return Value;
            // An expression with no parsed children cannot be evaluated.
            if ((Children?.Length ?? 0) == 0)
                throw new InvalidContextException($"Expression without children: {Source} (Index: {Index}, Length: {Length})");

            // Set initial value
            Value = 0f;

            // Operators management
            List<int> opChildrenIndexes = new List<int>();
            List<OperatorContext> operators = new List<OperatorContext>();

            // Extract operators and check for sub expressions
            IContext<double, ContextConfiguration> child = null;
            // Records each operator and its position among the children at the same list index, so
            // operators[i] sits at Children[opChildrenIndexes[i]].
            for (int i = 0; i < Children.Length; i++)
            {
                child = Children[i];
                if (child.Pattern == PatternEnum.Operator)
                {
                    opChildrenIndexes.Add(i);
                    operators.Add(child as OperatorContext);
                }
            }

            // Set the highest operator value
            OperatorEnum highestLevelOperator = OperatorEnum.None;
            bool arithmeticalOperatorsMode = false;

            // Without operators only a single child can be evaluated
            if (operators.Count == 0)
            {
                // Several operands side by side, such as two bracket groups with nothing between
                // them, have no operator to combine them.
                if (Children.Length > 1)
                    throw new InvalidContextException($"Found multiple expressions without operators. Add operators or use the Array namespace instead. Near: {Source} (Index: {Index}, Length: {Length})");
                if (Children.Length == 1)
                {
                    IsSynced = true;
                    return Value = Children[0].Evaluate();
                }
                return Value;
            }

            // The mixing check only runs when the first operator is Addition or higher in the
            // enum; then any operator at GreaterThan or lower throws.
            arithmeticalOperatorsMode = operators[0].Operator >= OperatorEnum.Addition;
            for (int i = 0; i < operators.Count; i++)
            {
                OperatorContext operatorToCheck = operators[i];
                if (highestLevelOperator < operatorToCheck.Operator)
                    highestLevelOperator = operatorToCheck.Operator;

                if (arithmeticalOperatorsMode && operatorToCheck.Operator <= OperatorEnum.GreaterThan)
                {
                    throw new InvalidContextException($"Mixed up arithmetical and logic operators aren't allowed: {Source} (Index: {Index}, Length: {Length})");
                }
            }

            // Define some other variables
            var processed = new List<int>(); // Processed indexes
            int op = 0; // Current operator bit value
            int highestOperatorValue = (int)highestLevelOperator;
            bool[] childIsProc = null; // Tells if the child that are the neighbors the operator were processed.
            double[] childValues = null; // Contains the values of the children to pass to the operation method.
            double result = Value;
            // Each loop pass handles the operator whose enum value equals highestOperatorValue /
            // 2^shift; with a highest value of 8 the passes use 8, 4, 2 and 1, and the loop ends
            // once the quotient reaches 0.
            int shift = 0;

            // Execute all operations
            while ((op = highestOperatorValue / (int)Math.Pow(2, shift)) - 1 > -1)
            {
                // Break if all the children were processed.
                if (processed.Count == Children.Length)
                    break;

                // Operator to use
                OperatorEnum current = (OperatorEnum)op;

                // Count to track how many operators are found.
                int counter = 0;
                for (int i = 0; i < operators.Count; i++)
                {
                    // Process operations
                    OperatorContext opCtx = operators[i];
                    if (opCtx.Operator == current)
                    {
                        // Child index
                        int childIndex = opChildrenIndexes[i];
                        
                        // Process only unprocessed children
                        if (processed.IndexOf(childIndex) < 0)
                        {
                            counter++;

                            // For the first index we check only the forward value
                            if (childIndex == 0 && Children.Length == 2)
                            {
                                // An operator first in a two-child expression is a leading sign,
                                // as in "-3", so only the right operand is passed and Addition or
                                // Subtraction use their one-value form.
                                childIsProc = new bool[1] { processed.IndexOf(childIndex + 1) >= 0 };
                                childValues = new double[1] { Children[childIndex + 1]?.Evaluate() ?? 0 };
                            }
                            else
                            {
                                // Otherwise both neighbours are evaluated, a missing left one or a
                                // null child counting as 0, and both are marked processed so later
                                // operators see them as already folded into result.
                                childIsProc = new bool[2] { processed.IndexOf(childIndex - 1) >= 0, processed.IndexOf(childIndex + 1) >= 0 };
                                childValues = new double[2] { (childIndex - 1) < 0 ? 0 : Children[childIndex - 1]?.Evaluate() ?? 0,
                                                              Children[childIndex + 1]?.Evaluate() ?? 0 };

                                if(!childIsProc[0])
                                    processed.Add(childIndex - 1);
                                processed.Add(childIndex + 1);
                            }

                            // Execute operation!
                            opCtx.Execute(ref result, childIsProc, childValues);
                        }
                    }
                }
                shift++; // Next index = leftShift
            }

            // Marks the cache valid only after all passes complete; an exception from a child or
            // operation leaves IsSynced unchanged.
            IsSynced = true;
            return Value = result;

        } // Evaluate        

        #endregion   

    } // ExpressionContext    

} // Expressio.Double
