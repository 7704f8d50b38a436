/*
 * Declares the settings a parser and its nodes share: decimal separator and culture for numbers,
 * the argument divider, operator text mapped to OperatorEnum, an operation per operator and named
 * functions. The self-referencing type parameter lets members name the concrete configuration
 * type.
 */
using System.Collections.Generic;
using System.Globalization;
using Expressio.Internal.Interfaces;

namespace Expressio.Internal.Base {
    public abstract class ContextConfigurationBase<ValueType, ConfigurationType> where ConfigurationType : ContextConfigurationBase<ValueType, ConfigurationType> {
        public abstract char NumberDecimalSeparator { get; set; }
        internal abstract CultureInfo CultureInfo { get; set; }
        public abstract char FunctionArgumentsDivider { get; protected set; }
        public abstract char[] FunctionArgumentsDividerArray { get; protected set; }
        public abstract Dictionary<string, OperatorEnum> Operators { get; protected set; }
        public abstract Dictionary<OperatorEnum, InOutOperation> Operations { get; protected set; }
        public abstract Dictionary<string, InOutAction> Functions { get; set; }

        /// <summary>
        /// Operations receive values that are already computed.
        /// </summary>
        public delegate ValueType InOutOperation(params ValueType[] p);
        /// <summary>
        /// Functions receive argument nodes, not values, so each function decides which arguments
        /// to evaluate and when.
        /// </summary>
        public delegate ValueType InOutAction(params IContext<ValueType, ConfigurationType>[] p);
    }
}
