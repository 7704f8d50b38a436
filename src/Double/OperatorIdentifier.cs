namespace Expressio.Double {
    /// <summary>
    /// Holds the symbols of the operators. The constructor is private, so this type is only a
    /// holder of constants.
    /// </summary>
    public class OperatorIdentifier {
        private OperatorIdentifier() { }

        /// <summary>
        /// The Parser joins these with "\" into a regex character class, so the first symbol stands
        /// unescaped and must not be "^".
        /// </summary>
        public static readonly string[] Operators = { "+", "-", "*", "/", "^", ">", "<", "&", "|", "=", "!" };
    }
}
