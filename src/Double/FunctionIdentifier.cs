/*
 * Holds the built-in function names as static readonly strings, with an instance of the class
 * never needed.
 */
namespace Expressio.Double {
    public class FunctionIdentifier {
        /// <summary>
        /// The private constructor keeps other code from creating instances of this class or
        /// deriving from it.
        /// </summary>
        private FunctionIdentifier() { }

        /// <summary>
        /// As static readonly fields rather than const, these values are read at run time instead
        /// of being copied into code that references them.
        /// </summary>
        public static readonly string If = "if";
        public static readonly string Nroot = "nroot";
        public static readonly string Abs = "abs";
        public static readonly string Acos = "acos";
        public static readonly string Asin = "asin";
        public static readonly string Atan = "atan";
        public static readonly string Atan2 = "atan2";
        public static readonly string Ceil = "ceil";
        public static readonly string Cos = "cos";
        public static readonly string Floor = "floor";
        public static readonly string Log = "log";
        public static readonly string Max = "max";
        public static readonly string Min = "min";
        public static readonly string Pow = "pow";
        public static readonly string Round = "round";
        public static readonly string Sin = "sin";
        public static readonly string Sqrt = "sqrt";
        public static readonly string Tan = "tan";
    }
}
