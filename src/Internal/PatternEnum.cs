/*
 * Gives each context kind a single-bit value, with None as zero.
 */
namespace Expressio.Internal
{
    public enum PatternEnum
    {
        None = 0,
        Constant = 0b1,
        Variable = 0b10,
        Operator = 0b100,
        Function = 0b1000,
        Expression = 0b10000
    }
}
