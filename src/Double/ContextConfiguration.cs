/*
 * Holds the settings that drive parsing and evaluation of double expressions: the decimal
 * separator and its culture, the function argument divider, the symbol-to-operator map, the
 * operator implementations and the named functions. The constructor fills everything except
 * Functions. BuildWithDefaults adds the standard math functions on top, and Default is one shared
 * instance built that way. Operations and functions all yield doubles, with logic results encoded
 * as 1 for true and 0 for false, so comparisons and boolean operators can be nested in arithmetic
 * and fed into If.
 */
using Expressio.Internal;
using Expressio.Internal.Base;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Expressio.Double
{
    public sealed class ContextConfiguration : ContextConfigurationBase<double, ContextConfiguration>
    {
        #region [ Constructors ]

        /// <summary>
        /// Internal, so instances are obtained through Build or BuildWithDefaults.
        /// </summary>
        internal ContextConfiguration()
        {
            // Convert.ToChar needs the culture's separator string to be exactly one character;
            // assigning through the property also rebuilds CultureInfo with that separator.
            NumberDecimalSeparator = Convert.ToChar(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
            // The parser splits function arguments on this character, so with ';' a comma used as
            // decimal separator is never taken for an argument break.
            FunctionArgumentsDivider = ';';
            // Kept in step with FunctionArgumentsDivider because the parser passes this array to
            // string.Split.
            FunctionArgumentsDividerArray = new char[] { FunctionArgumentsDivider };

            // Create supported operators list
            Operators = new Dictionary<string, OperatorEnum>()
            {
                { "+", OperatorEnum.Addition },
                { "-", OperatorEnum.Subtraction },
                { "*", OperatorEnum.Multiplication },
                { "/", OperatorEnum.Division },
                { "^", OperatorEnum.Power },
                { ">", OperatorEnum.GreaterThan },
                { "<", OperatorEnum.LessThan },
                { "&", OperatorEnum.And },
                { "|", OperatorEnum.Or },
                { "=", OperatorEnum.Equal },
                { "!", OperatorEnum.Not }
            };

            // Create operations list
            Operations = new Dictionary<OperatorEnum, InOutOperation>()
            {
                {OperatorEnum.Addition, t => t.Length == 1 ? t[0] : t[0] + t[1] },
                {OperatorEnum.Subtraction, t => t.Length == 1 ? -t[0] : t[0] - t[1] },
                {OperatorEnum.Multiplication, t => t[0] * t[1] },
                {OperatorEnum.Division, t => t[0] / t[1] },
                {OperatorEnum.Power, t => Math.Pow(t[0], t[1]) },
                {OperatorEnum.GreaterThan, t => t[0] > t[1] ? 1 : 0 },
                {OperatorEnum.LessThan, t => t[0] < t[1] ? 1 : 0 },
                {OperatorEnum.And, t => t[0] == 1 && t[1] == 1 ? 1 : 0 },
                {OperatorEnum.Or, t => t[0] == 1 || t[1] == 1 ? 1 : 0 },
                {OperatorEnum.Equal, t => t[0].Equals(t[1]) ? 1f : 0f},
                {OperatorEnum.Not, t => (t[0] - 1) * -1 }
            };

        }

        /// <summary>
        /// Functions is not assigned here; callers can set it afterwards through its public setter.
        /// </summary>
        public static ContextConfiguration Build() => new ContextConfiguration();

        /// <summary>
        /// Each function receives its arguments as unevaluated contexts and evaluates them itself,
        /// after checking the argument count and throwing FunctionException on a mismatch, a null
        /// array included.
        /// </summary>
        public static ContextConfiguration BuildWithDefaults()
        {
            return new ContextConfiguration()
            {
                // Create supported functions list
                Functions = new Dictionary<string, InOutAction>()
                {
                    {
                        FunctionIdentifier.If, input => 
                        {
                            // Only the chosen branch is evaluated, so If(c;a;b) computes a or b
                            // but not both; the condition counts as true only when it evaluates to
                            // exactly 1, which is what comparison and logic operators return.
                            if((input?.Length ?? 0) != 3)
                                throw new Internal.Exceptions.FunctionException(FunctionIdentifier.If, "Requires three parameters. (Condition, True, False)");
                            if(input[0].Evaluate() == 1)
                                return input[1].Evaluate();
                            else
                                return input[2].Evaluate();
                        }
                    },
                    {
                        FunctionIdentifier.Nroot, input =>
                        {
                            if ((input?.Length ?? 0) != 2)
                                throw new Internal.Exceptions.FunctionException(FunctionIdentifier.Nroot, "Requires two parameters. (x, n)");
                            // Computes x^(1/n): nroot(27;3) is Math.Pow(27, 0.333...), about 3; n
                            // = 0 makes the exponent 1/0, which is infinity.
                            return Math.Pow(input[0].Evaluate(), 1 / input[1].Evaluate());
                        }
                    },
                    {
                        FunctionIdentifier.Abs, input =>
                        {
                            if ((input?.Length ?? 0) != 1)
                                throw new Internal.Exceptions.FunctionException(FunctionIdentifier.Abs, "Requires one parameter.");
                            return Math.Abs(input[0].Evaluate());
                        }
                    },
                    {
                        FunctionIdentifier.Acos, input =>
                        {
                            if((input?.Length ?? 0) != 1)
                                throw new Internal.Exceptions.FunctionException(FunctionIdentifier.Acos, "Requires one parameter.");
                            // Math.Acos returns NaN for arguments outside -1..1 instead of
                            // throwing.
                            return Math.Acos(input[0].Evaluate());
                        }
                    },
                    {
                        FunctionIdentifier.Asin, input =>
                        {
                            if((input?.Length ?? 0) != 1)
                                throw new Internal.Exceptions.FunctionException(FunctionIdentifier.Asin, "Requires one parameter.");
                            return Math.Asin(input[0].Evaluate());
                        }
                    },
                    {
                        FunctionIdentifier.Atan, input =>
                        {
                            if((input?.Length ?? 0) != 1)
                                throw new Internal.Exceptions.FunctionException(FunctionIdentifier.Atan, "Requires one parameter.");
                            return Math.Atan(input[0].Evaluate());
                        }
                    },
                    {
                        FunctionIdentifier.Atan2, input =>
                        {
                            if((input?.Length ?? 0) != 2)
                                throw new Internal.Exceptions.FunctionException(FunctionIdentifier.Atan2, "Requires two parameters. (y, x)");
                            // Arguments are taken as (y; x), matching Math.Atan2, so the result is
                            // the angle of the point (x, y) in radians.
                            return Math.Atan2(input[0].Evaluate(), input[1].Evaluate());
                        }
                    },
                    {
                        FunctionIdentifier.Ceil, input =>
                        {
                            if ((input?.Length ?? 0) != 1)
                                throw new Internal.Exceptions.FunctionException(FunctionIdentifier.Ceil, "Requires one parameter.");
                            return Math.Ceiling(input[0].Evaluate());
                        }
                    },
                    {
                        FunctionIdentifier.Cos, input =>
                        {
                            if((input?.Length ?? 0) != 1)
                                throw new Internal.Exceptions.FunctionException(FunctionIdentifier.Cos, "Requires one parameter.");
                            // Trigonometric functions work in radians.
                            return Math.Cos(input[0].Evaluate());
                        }
                    },
                    {
                        FunctionIdentifier.Floor, input =>
                        {
                            if((input?.Length ?? 0) != 1)
                                throw new Internal.Exceptions.FunctionException(FunctionIdentifier.Floor, "Requires one parameter.");
                            return Math.Floor(input[0].Evaluate());
                        }
                    },
                    {
                        FunctionIdentifier.Log, input =>
                        {
                            // Null and empty input are tested explicitly because the upper-bound
                            // test alone would let them through to input[0].
                            if((input == null || input.Length == 0 || (input?.Length ?? 0) > 2))
                                throw new Internal.Exceptions.FunctionException(FunctionIdentifier.Log, "Requires one or two parameters. The former is mandatory. (n, b)");
                            // Without a base argument the natural logarithm is taken; log(8;2)
                            // becomes Math.Log(8, 2) = 3.
                            return Math.Log(input[0].Evaluate(),(input?.Length ?? 0) > 1 ? input[1].Evaluate() : Math.E );
                        }
                    },
                    {
                        FunctionIdentifier.Max, input =>
                        {
                            if((input?.Length ?? 0) != 2)
                                throw new Internal.Exceptions.FunctionException(FunctionIdentifier.Max, "Requires two parameters. (x, y)");
                            return Math.Max(input[0].Evaluate(), input[1].Evaluate());
                        }
                    },
                    {
                        FunctionIdentifier.Min, input =>
                        {
                            if((input?.Length ?? 0) != 2)
                                throw new Internal.Exceptions.FunctionException(FunctionIdentifier.Min, "Requires two parameters. (x, y)");
                            return Math.Min(input[0].Evaluate(), input[1].Evaluate());
                        }
                    },
                    {
                        FunctionIdentifier.Pow, input =>
                        {
                            if((input?.Length ?? 0) != 2)
                                throw new Internal.Exceptions.FunctionException(FunctionIdentifier.Pow, "Requires two parameters. (x, y)");
                            return Math.Pow(input[0].Evaluate(), input[1].Evaluate());
                        }
                    },
                    {
                        FunctionIdentifier.Round, input =>
                        {
                            // Math.Round rounds half to even by default, so round(2.5) gives 2 and
                            // round(3.5) gives 4; a second argument is itself rounded to an int
                            // digit count, so round(1.234;2) gives 1.23, and Math.Round throws
                            // ArgumentOutOfRangeException for counts outside 0..15.
                            if((input?.Length ?? 0) == 1)
                                return Math.Round(input[0].Evaluate());
                            else if((input?.Length ?? 0) == 2)
                                return Math.Round(input[0].Evaluate(), (int)Math.Round(input[1].Evaluate(), 0));

                            // Reached for zero or more than two arguments, a null array included.
                            throw new Internal.Exceptions.FunctionException(FunctionIdentifier.Round, "Requires one or two parameters. The former is mandatory.");
                        }
                    },
                    {
                        FunctionIdentifier.Sin, input =>
                        {
                            if((input?.Length ?? 0) != 1)
                                throw new Internal.Exceptions.FunctionException(FunctionIdentifier.Sin, "Requires one parameter.");
                            return Math.Sin(input[0].Evaluate());
                        }
                    },
                    {
                        FunctionIdentifier.Sqrt, input =>
                        {
                            if((input?.Length ?? 0) != 1)
                                throw new Internal.Exceptions.FunctionException(FunctionIdentifier.Sqrt, "Requires one parameter.");
                            // Math.Sqrt of a negative number gives NaN.
                            return Math.Sqrt(input[0].Evaluate());
                        }
                    },
                    {
                        FunctionIdentifier.Tan, input =>
                        {
                            if((input?.Length ?? 0) != 1)
                                throw new Internal.Exceptions.FunctionException(FunctionIdentifier.Tan, "Requires one parameters.");
                            return Math.Tan(input[0].Evaluate());
                        }
                    }
                }
            };
        } // BuildWithDefaults

        #endregion

        #region [ Static Fields ]
        /// <summary>
        /// Built once when the class is first used, so every caller of Default shares the same
        /// dictionaries, and a change made to Default.Functions is seen by all of them.
        /// </summary>
        static ContextConfiguration _Default = ContextConfiguration.BuildWithDefaults();
        #endregion

        #region [ Properties ]

        public static ContextConfiguration Default => _Default;
        public override char FunctionArgumentsDivider { get; protected set; }
        public override char[] FunctionArgumentsDividerArray { get; protected set; }
        /// <summary>
        /// Maps each operator symbol to its enum value; ExpressionContext relies on the numeric
        /// order of these enum values to rank and group operators.
        /// </summary>
        public override Dictionary<string, OperatorEnum> Operators { get; protected set; }
        /// <summary>
        /// Each operation gets the operand values as an array: Addition and Subtraction accept a
        /// single value for a leading sign (-x), And and Or treat only exactly 1 as true so 2 &amp;
        /// 1 gives 0, Not computes 1 - x (1 to 0, 0 to 1, 2 to -1), and division by zero follows
        /// double rules, giving infinity or NaN instead of throwing.
        /// </summary>
        public override Dictionary<OperatorEnum, InOutOperation> Operations { get; protected set; }
        /// <summary>
        /// Public setter lets callers replace the function table; Build leaves it unassigned.
        /// </summary>
        public override Dictionary<string, InOutAction> Functions { get; set; }
        public override char NumberDecimalSeparator
        {
            get => _NumberDecimalSeparator;
            // A new CultureInfo is created from the current culture's name because one made by the
            // constructor is writable and its NumberFormat can be changed; it is rebuilt on every
            // assignment, so earlier edits to CultureInfo are discarded.
            set
            {
                _NumberDecimalSeparator = value;
                CultureInfo = new CultureInfo(CultureInfo.CurrentCulture.Name);
                CultureInfo.NumberFormat.NumberDecimalSeparator = _NumberDecimalSeparator.ToString();
            }
        }

        #endregion

        #region [ Number Format ]

        /// <summary>
        /// Backing field for NumberDecimalSeparator; the parser's constant pattern is built from
        /// this character.
        /// </summary>
        char _NumberDecimalSeparator;
        internal override CultureInfo CultureInfo { get; set; }

        #endregion

    } // ContextConfiguration

} // Expressio.Double
