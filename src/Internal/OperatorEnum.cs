/*
 * Lists the operators with distinct single-bit values, so each one can be tested or combined as a
 * flag; None is zero.
 */
namespace Expressio.Internal
{
    public enum OperatorEnum
    {
        None = 0,
        Not = 0b1,
        Equal = 0b10,
        And = 0b100,
        Or = 0b1000,
        LessThan = 0b10000,
        GreaterThan = 0b100000,
        Addition = 0b1000000,
        Subtraction = 0b10000000,
        Multiplication = 0b100000000,
        Division = 0b1000000000,
        Power = 0b10000000000
    }
}
