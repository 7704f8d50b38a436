/*
 * Stores variable names and values in two parallel arrays that are filled once by a constructor
 * and not changed afterwards. Lookups compare names with string.Equals, so matching is ordinal and
 * case-sensitive, and they scan from the start, so the first matching key wins when a name
 * repeats.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Expressio.Internal.Base
{
    public abstract class VariableContainerBase<ValueType> {

        public VariableContainerBase(string key, ValueType value) {
            this.Keys = new string[] { key };
            this.Values = new ValueType[] { value };
        }
        public VariableContainerBase(string[] keys, ValueType[] values) {
            // A null array counts as length zero here, so the check only compares the two counts.
            if ((keys?.Length ?? 0) != (values?.Length ?? 0)) {
                throw new ArgumentException("Keys count differs from values count.");
            }
            // The arrays are copied, so later changes to the caller's arrays do not reach the
            // container.
            Keys = new string[keys.Length];
            Values = new ValueType[values.Length];
            Array.Copy(keys, Keys, keys.Length);
            Array.Copy(values, Values, values.Length);
        }
        public VariableContainerBase(IList<string> keys, IList<ValueType> values) {
            if ((keys?.Count ?? 0) != (values?.Count ?? 0)) {
                throw new ArgumentException("Keys count differs from values count");
            }
            Keys = new string[keys.Count];
            Values = new ValueType[values.Count];
            // Pairs are copied element by element; equal counts were checked above, so both lists
            // share each index.
            for (int i = 0; i < keys.Count; i++) {
                Keys[i] = keys[i];
                Values[i] = values[i];
            }
        }
        /// <summary>
        /// Names and values are taken in the dictionary's enumeration order, and keys are unique
        /// because they come from a dictionary.
        /// </summary>
        public VariableContainerBase(Dictionary<string, ValueType> values) {
            Keys = new string[values.Count];
            Values = new ValueType[values.Count];
            int i = 0;
            foreach (var pair in values) {
                Keys[i] = pair.Key;
                Values[i] = pair.Value;
                i++;
            }
        }
        public virtual ValueType Get(string key) {
            int index = -1;
            // Equals is called on the argument, so key must not be null.
            for (int i = 0; i < Keys.Length; i++) if (key.Equals(Keys[i])) {
                index = i; break;
            }
            // For an unknown key index stays -1 and Values[-1] throws IndexOutOfRangeException;
            // TryGet handles a missing name without throwing.
            return Values[index];
        }
        public virtual bool TryGet(string key, out ValueType value) {
            // The out parameter is assigned first because it must have a value even when the key
            // is not found.
            value = default;
            int index = -1;
            for (int i = 0; i < Keys.Length; i++) if (key.Equals(Keys[i])) {
                index = i; break;
            }
            if (index < 0) return false;
            value = Values[index];
            return true;
        }
        private string[] Keys { get; }
        private ValueType[] Values { get; }
    }
}
