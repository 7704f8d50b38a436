/*
 * Reads a formula from the first argument and variable values from later name=value arguments,
 * then prints the parsed expression and its value, returning 1 with the message on parse or
 * function errors.
 */
using System;
using System.Collections.Generic;
using Expressio.Double;
using Expressio.Internal.Exceptions;

// Usage: Example FORMULA [name=value ...]
var variables = new Dictionary<string, double>();
for (int i = 1; i < args.Length; i++)
{
    // The split stops at the first '=', so everything after it goes to double.Parse.
    string[] pair = args[i].Split('=', 2);
    variables[pair[0]] = double.Parse(pair[1]);
}

try
{
    ExpressionContext expression = new Parser(ContextConfiguration.Default).Parse(args[0]);
    expression.SetVariables(new VariableContainer(variables));
    Console.WriteLine(expression);
    Console.WriteLine(expression.Evaluate());
    return 0;
}
catch (Exception e) when (e is InvalidContextException || e is FunctionException)
{
    Console.WriteLine(e.Message);
    return 1;
}
