/*
 * Specialises the variable container for double values, forwarding each of its four constructor
 * forms, a dictionary, one name and value, or parallel arrays or lists, to VariableContainerBase.
 */
using Expressio.Internal;
using Expressio.Internal.Base;
using System.Collections.Generic;

namespace Expressio.Double
{
    public sealed class VariableContainer : VariableContainerBase<double>
    {
        public VariableContainer(Dictionary<string, double> values) : base(values) { }
        public VariableContainer(string key, double value) : base(key, value) { }
        public VariableContainer(string[] keys, double[] values) : base(keys, values) { }
        public VariableContainer(IList<string> keys, IList<double> values) : base(keys, values) { }

    } // VariableContainer

} // Expressio.Double
