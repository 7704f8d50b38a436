/*
 * Parses a constant node's source text into a double on first evaluation and caches it until
 * invalidated, using the configuration's culture to read the decimal separator.
 */
using Expressio.Internal.Base;

namespace Expressio.Double
{
    internal sealed class ConstantContext : ConstantContextBase<double, ContextConfiguration> {
        internal ConstantContext(string source, int index, int length, ContextConfiguration configuration = null)
            : base(source, index, length, configuration) { }
        public override double Evaluate() {
            if (this.IsSynced) return this.Value;
            else {
                // The whole Source string is parsed, not an Index/Length slice; IsSynced is set
                // only after a successful parse.
                this.Value = double.Parse(this.Source, this.Configuration.CultureInfo);
                this.IsSynced = true;
                return this.Value;
            }
        }
    }
}
