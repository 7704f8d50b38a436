/*
 * Turns an expression string into a tree of contexts for double evaluation. One combined regular
 * expression tokenises a string into signed operands, bracketed sub-expressions, function calls,
 * operators, variables and constants. Bracketed and signed parts and each function argument are
 * parsed again recursively, while operators, variables and constants become leaf contexts. The
 * patterns are built once per parser from the configuration, so the decimal separator and divider
 * in force at construction decide what is recognised.
 */
using Expressio.Internal;
using Expressio.Internal.Base;
using Expressio.Internal.Interfaces;
using System.Text.RegularExpressions;

namespace Expressio.Double
{
    public sealed class Parser : ParserBase<double, ContextConfiguration, ExpressionContext>
    {
        #region [ Regex Expressions ]
        /// <summary>
        /// Pattern strings composed in the constructor; All is the alternation actually matched,
        /// the others are its parts, and PreventSplitErrors locates bracket groups inside function
        /// arguments.
        /// </summary>
        readonly string PreventSplitErrors, Constants, Variables, Operators, Functions, Expressions, Signs, All;        
        #endregion

        #region [ Constructors ]
        /// <summary>
        /// PreventSplitErrors and the bracket parts of Functions and Expressions use .NET balancing
        /// groups: each '(' pushes a capture, each ')' pops one, and (?(cnt)(?!)) fails the match
        /// while any stay open, so only balanced bracket groups match.
        /// </summary>
        public Parser(ContextConfiguration configuration) : base(configuration) 
        {
            // Words
            PreventSplitErrors = "(\\((?:[^()]|(?<cnt>\\()|(?<-cnt>\\)))+(?(cnt)(?!))\\))";
            // A number is digits, an optional decimal separator and more digits, so "3." matches
            // but ".5" only yields "5"; the separator is escaped so a '.' is taken literally.
            Constants = $"(?<const>[0-9]+\\{Configuration.NumberDecimalSeparator}?[0-9]{{0,}})";
            // A letter run not directly followed by '(' is a variable; names followed by '(' are
            // taken by the Functions alternative, which is tried earlier.
            Variables = @"(?<var>[a-zA-Z]+(?=[^\(]|$))";
            // An operator is matched only when the next character is not also an operator, or is a
            // sign before an operand, so in "2**3" only the second "*" matches.
            string operators = string.Join(@"\", OperatorIdentifier.Operators), sign = @"[\-\+!]";
            Operators = @"(?<op>[" + operators + @"](?=[^" + operators + @"]|" + sign + @"[^" + operators + @"]))";
            // A function is a name starting with a letter directly followed by a balanced argument
            // list captured in farg, which may be empty; "max(1;min(2;3))" is taken as one whole
            // match.
            Functions = @"(?<func>[a-zA-Z]{1}[a-zA-Z0-9]{0,}(?=\())(?<farg>\((?:[^()]|(?<cntarg>\()|(?<-cntarg>\)))*(?(cntarg)(?!))\))";
            // The lookbehind keeps a function's own brackets from being read as a plain
            // sub-expression, and the + needs something between the brackets, so "()" alone is not
            // an expression.
            Expressions = @"(?<![a-zA-Z0-9])(?<expr>\((?:[^()]|(?<cntexpr>\()|(?<-cntexpr>\)))+(?(cntexpr)(?!))\))";
            // A sign or negation right after an operator is taken with its operand as a
            // sub-expression, so "2*-3" reads as 2*(-3).
            Signs = @"(?<=[" + operators + @"]\s*)(?<sign>" + sign + "(?:" + Expressions + "|" + Functions + "|" + Variables + "|" + Constants + "))";
            // Order matters: alternatives are tried left to right at each position, so signs,
            // brackets and functions are matched before operators, variables and constants.
            All = "(?:" + Signs + "|" + Expressions + "|" + Functions + "|" + Operators + "|" + Variables + "|" + Constants + ")";


        } // Constructors
        #endregion

        #region [ Public and Private Methods ]
        /// <summary>
        /// Wraps the whole source in a root ExpressionContext; a null source gives length 0 and is
        /// matched as an empty string.
        /// </summary>
        public override ExpressionContext Parse(string source) => ParseInternal(new ExpressionContext(source, 0, source?.Length ?? 0, Configuration)) as ExpressionContext;
        internal override ContextBase<double, ContextConfiguration> ParseInternal(ContextBase<double, ContextConfiguration> context)
        {
            Regex rgx = new Regex(All);
            // Characters outside every alternative, such as spaces, are skipped because only
            // matches are visited.
            MatchCollection collection = rgx.Matches(context.Source ?? string.Empty);
            // With no match, Children is not assigned here and the context is returned as it came
            // in.
            if (collection.Count > 0)
            {
                Match match = null;
                Group
                    grSign = null,
                    grExp = null,
                    grFunc = null,
                    grFuncArg = null,
                    grOper = null,
                    grVar = null,
                    grConst = null;

                ContextBase<double, ContextConfiguration>[] children = new ContextBase<double, ContextConfiguration>[0];
                for (int i = 0; i < collection.Count; i++)
                {
                    match = collection[i];
                    if (match.Groups.Count != 0)
                    {
                        // Try to match signed operands first, as they hold the other groups
                        if ((grSign = match.Groups["sign"]).Length != 0)
                        {
                            // The signed text, e.g. "-3" from "2*-3", is parsed again alone; with
                            // nothing before it the sign now matches as an operator, giving the
                            // two-child form that ExpressionContext treats as a unary sign.
                            AddElementToArray(ref children, Parse(grSign.Value));
                        }

                        // Try to match expression
                        else if ( (grExp = match.Groups["expr"]).Length != 0)
                        {
                            // The outer brackets are removed before the inside is parsed as a new
                            // expression.
                            AddElementToArray(ref children, Parse(grExp.Value.Substring(1, grExp.Length - 2)));
                        }

                        // Try to match functions
                        else if ((grFunc = match.Groups["func"]).Length != 0)
                        {
                            // The function context covers the name only and its arguments become
                            // its children; for "pi()" the match is just two characters longer
                            // than the name, so empty brackets leave it with no children.
                            FunctionContext ctx = new FunctionContext(
                                    grFunc.Value,
                                    grFunc.Index,
                                    grFunc.Length,
                                    Configuration);

                            // Avoid empty brackets
                            if (match.Value.Length - grFunc.Value.Length > 2)
                            {
                                if ((grFuncArg = match.Groups["farg"]).Length != 0)
                                {
                                    string arg = grFuncArg.Value.Substring(1, grFuncArg.Value.Length - 2);
                                    // grFuncArg.Value still has its outer brackets, which never
                                    // equal the divider, so it holds the same dividers as arg.
                                    if (grFuncArg.Value.IndexOf(Configuration.FunctionArgumentsDivider) != -1)
                                    {
                                        // Bracket groups inside the argument text mark dividers
                                        // that belong to nested calls or sub-expressions and must
                                        // not split this call's arguments.
                                        var subExprs = Regex.Matches(arg, PreventSplitErrors);
                                        if (subExprs.Count != 0)
                                        {
                                            int dividers = 0;
                                            foreach (var chr in grFuncArg.Value)
                                                if (chr == Configuration.FunctionArgumentsDivider)
                                                    dividers++;
                                            int start = 0, prevStart = 0, current = 0;
                                            bool found = false;

                                            // Create string array
                                            ContextBase<double, ContextConfiguration>[] arguments = new ContextBase<double, ContextConfiguration>[0];
                                            // Walks the dividers left to right: one lying inside a
                                            // bracket group is skipped, any other ends the current
                                            // argument. For arg "1;min(2;3)" the group "(2;3)"
                                            // spans 5..9, the divider at 1 yields "1", the one at
                                            // 7 is skipped, and the rest "min(2;3)" becomes the
                                            // second argument.
                                            while (dividers >= 0)
                                            {
                                                // Parse remaining
                                                if (dividers == 0)
                                                {
                                                    // Everything after the last splitting divider is the
                                                    // final argument.
                                                    AddElementToArray(ref arguments, Parse(arg.Substring(prevStart, arg.Length - prevStart)));
                                                    break;
                                                }
                                                else
                                                {
                                                    // Default
                                                    found = false;

                                                    // Search index
                                                    current = arg.IndexOf(Configuration.FunctionArgumentsDivider, start);

                                                    // Find subexr
                                                    foreach (Match m in subExprs)
                                                    {
                                                        if (current >= m.Index && current < m.Index + m.Length) // Divider found in sub expression!
                                                        {
                                                            found = true;
                                                            start = current + 1;
                                                            dividers--;
                                                            break;
                                                        }
                                                    }

                                                    // Not found, divide
                                                    if (!found)
                                                    {
                                                        AddElementToArray(ref arguments, Parse(arg.Substring(prevStart, current - prevStart)));
                                                        // The next argument starts just past this divider.
                                                        prevStart = current + 1;
                                                        start = prevStart;
                                                        dividers--;
                                                    }
                                                }
                                            }

                                            ctx.Children = arguments;
                                        }
                                        else
                                        {
                                            // Parse arguments
                                            string[] args = arg.Split(Configuration.FunctionArgumentsDividerArray, System.StringSplitOptions.RemoveEmptyEntries);
                                            // The plain split above is enough without bracket
                                            // groups; RemoveEmptyEntries drops empty arguments, so
                                            // "max(1;;2)" yields two children.
                                            ctx.Children = new IContext<double, ContextConfiguration>[args.Length];
                                            for (int j = 0; j < args.Length; j++)
                                                ctx.Children[j] = Parse(args[j]);
                                        }
                                    }
                                    else
                                    {
                                        // Just one argument, yet should elements subexpression
                                        ctx.Children = new IContext<double, ContextConfiguration>[] { Parse(grFuncArg.Value.Substring(1, grFuncArg.Length - 2)) };
                                    }
                                }
                            }

                            AddElementToArray(ref children, ctx);
                        }

                        // Try to match operators
                        else if ((grOper = match.Groups["op"]).Length != 0)
                        {
                            // Operators, variables and constants become leaf contexts whose Index
                            // is relative to the string parsed at this level, not to the original
                            // source.
                            AddElementToArray(ref children, new OperatorContext(
                                grOper.Value,
                                grOper.Index,
                                grOper.Length,
                                Configuration));
                        }

                        // Try to match variables
                        else if ((grVar = match.Groups["var"]).Length != 0)
                        {
                            AddElementToArray(ref children, new VariableContext(
                                grVar.Value,
                                grVar.Index,
                                grVar.Length,
                                Configuration));
                        }

                        // Try to match constants
                        else if ((grConst = match.Groups["const"]).Length != 0)
                        {
                            AddElementToArray(ref children, new ConstantContext(
                                grConst.Value,
                                grConst.Index,
                                grConst.Length,
                                base.Configuration));
                        }
                    }
                }
                // Replaces any children the context had with those found in this pass.
                context.Children = children;
            }
            return context;
        }
        #endregion


    } // Parser

} // Expressio.Double
