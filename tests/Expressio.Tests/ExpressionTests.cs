/*
 * xUnit tests that parse formulas with the Parser and evaluate the resulting ExpressionContext.
 * They cover operator precedence and bracketing, comparison and logic results, and variables
 * supplied through VariableContainer. They also cover built-in and caller-defined functions, the
 * decimal separator, the text form of a parsed expression, and the exceptions and messages for
 * malformed input.
 */
using System;
using System.Collections.Generic;
using Expressio.Double;
using Expressio.Internal.Exceptions;
using Xunit;

namespace Expressio.Tests
{
    public class ExpressionTests
    {
        /// <summary>
        /// Used by most tests: parses with the default configuration, attaches variables only when
        /// some are given, then evaluates.
        /// </summary>
        static double Evaluate(string formula, VariableContainer variables = null)
        {
            ExpressionContext expression = new Parser(ContextConfiguration.Default).Parse(formula);
            if (variables != null)
                expression.SetVariables(variables);
            return expression.Evaluate();
        }

        [Theory]
        [InlineData("2*3+1", 7)]
        [InlineData("(1+2)*3", 9)]
        [InlineData("-5+2", -3)]
        [InlineData("2^3", 8)]
        [InlineData("1+(2*3)", 7)]
        [InlineData("2*-3", -6)]
        public void Arithmetic(string formula, double expected)
        {
            Assert.Equal(expected, Evaluate(formula));
        }

        [Fact]
        public void HigherPrecedenceToTheRightNeedsBrackets()
        {
            // "2*3+1" and "1+(2*3)" evaluate to 7, but the same sum with the unbracketed product
            // on the right throws.
            Assert.Throws<InvalidContextException>(() => Evaluate("1+2*3"));
        }

        /// <summary>
        /// True is 1 and false is 0, so "(1&gt;0)&amp;(2&lt;1)" evaluates as 1&amp;0, giving 0.
        /// </summary>
        [Theory]
        [InlineData("1>0", 1)]
        [InlineData("(1>0)&(2<1)", 0)]
        [InlineData("!0", 1)]
        [InlineData("1&!0", 1)]
        public void ComparisonAndLogic(string formula, double expected)
        {
            Assert.Equal(expected, Evaluate(formula));
        }

        [Fact]
        public void ArithmeticThenLogicIsMixedUp()
        {
            // Arithmetic followed by a comparison without brackets is rejected, and the message
            // starts with "Mixed up".
            var error = Assert.Throws<InvalidContextException>(() => Evaluate("1+2>3"));
            Assert.StartsWith("Mixed up", error.Message);
        }

        [Fact]
        public void VariablesComeFromTheLastContainer()
        {
            ExpressionContext expression = new Parser(ContextConfiguration.Default).Parse("x*y+1");
            // With x=2 and y=5, x*y+1 gives 11.
            expression.SetVariables(new VariableContainer(new Dictionary<string, double> { { "x", 2 }, { "y", 5 } }));
            Assert.Equal(11, expression.Evaluate());

            // The list constructor pairs names with values by position; after this container is
            // set, x=4 gives 4*5+1=21.
            var next = new VariableContainer(new List<string> { "x", "y" }, new List<double> { 4, 5 });
            expression.SetVariables(next);
            Assert.Equal(21, expression.Evaluate());
            Assert.Equal(4, next.Get("x"));
            Assert.False(next.TryGet("z", out _));
        }

        [Fact]
        public void VariableErrors()
        {
            // z is not in the container, so evaluation throws; name and value arrays of different
            // lengths throw ArgumentException.
            Assert.Throws<InvalidContextException>(() => Evaluate("x+z", new VariableContainer("x", 1)));
            Assert.Throws<ArgumentException>(() => new VariableContainer(new[] { "x", "y" }, new double[] { 1 }));
        }

        [Fact]
        public void BuiltInFunctions()
        {
            // Function arguments are separated by ';' and calls can nest: max(1;5) is 5, then
            // max(5;3) is 5.
            Assert.Equal(5, Evaluate("max(max(1;5);3)"));
            // The comparison is to 10 decimal places because the root is a floating-point result.
            Assert.Equal(3, Evaluate("nroot(27;3)"), 10);
            Assert.Equal(5, Evaluate("if(x>1;max(x;3);0)", new VariableContainer("x", 5)));
        }

        [Fact]
        public void FunctionErrors()
        {
            // The message carries the function name, while an unknown function name gives
            // InvalidContextException instead.
            var error = Assert.Throws<FunctionException>(() => Evaluate("max(1)"));
            Assert.Contains(FunctionIdentifier.Max, error.Message);
            Assert.Throws<InvalidContextException>(() => Evaluate("twice(1)"));
        }

        [Fact]
        public void IfEvaluatesOnlyTheBranchItPicks()
        {
            // y is never set, yet no error occurs because the unpicked branch is not evaluated.
            Assert.Equal(1, Evaluate("if(x>1;1;y)", new VariableContainer("x", 5)));
            Assert.Equal(0, Evaluate("if(x>1;y;0)", new VariableContainer("x", 0)));
        }

        [Fact]
        public void CallersOwnFunctions()
        {
            ContextConfiguration configuration = ContextConfiguration.Build();
            // The delegate receives the argument contexts and evaluates them itself, so twice(4)+1
            // is 8+1=9.
            configuration.Functions = new Dictionary<string, ContextConfiguration.InOutAction>
            {
                { "twice", p => 2 * p[0].Evaluate() }
            };
            Assert.Equal(9, new Parser(configuration).Parse("twice(4)+1").Evaluate());
        }

        [Fact]
        public void DecimalSeparator()
        {
            ContextConfiguration configuration = ContextConfiguration.BuildWithDefaults();
            // With ',' as the separator, "1,5" reads as 1.5, and adding 1 gives 2.5.
            configuration.NumberDecimalSeparator = ',';
            Assert.Equal(2.5, new Parser(configuration).Parse("1,5+1").Evaluate());
        }

        [Theory]
        [InlineData("max(1;2)", "(max((1);(2)))")]
        [InlineData("x * (y+1)", "(x*(y+1))")]
        public void FormulaAsText(string formula, string expected)
        {
            Assert.Equal(expected, new Parser(ContextConfiguration.Default).Parse(formula).ToString());
        }

        [Theory]
        [InlineData("", "Expression without children")]
        [InlineData(null, "Expression without children")]
        [InlineData("()", "Expression without children")]
        [InlineData("1 2", "Found multiple expressions without operators")]
        public void MalformedFormulas(string formula, string message)
        {
            var error = Assert.Throws<InvalidContextException>(() => Evaluate(formula));
            Assert.StartsWith(message, error.Message);
        }
    }
}
