/*
 * Holds the short string tags that name each kind of context: constant, variable, operator,
 * function, function argument and expression.
 */
namespace Expressio.Internal
{
    internal struct ContextName
    {
        public const string Constant = "const";
        public const string Variable = "var";
        public const string Operator = "op";
        public const string Function = "func";
        public const string FunctionArgument = "farg";
        public const string Expression = "expr";
    }
}
