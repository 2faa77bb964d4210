/*
 * Collects Parameter objects in order and converts implicitly to Parameter[], so it can be passed
 * where DbConnection expects an array; the parameters bind to the '?' placeholders in list order.
 */
using System.Collections;
using System.Collections.Generic;

namespace DatabaseLibrary {
    /// <summary>
    /// Eine Parameterliste, die wie Parameter[] übergeben werden kann.
    /// </summary>
    public class ParameterArray : IEnumerable<Parameter> {
        private readonly List<Parameter> liste = new List<Parameter>();

        public int Count => liste.Count;

        public void Add(Parameter parameter) {
            liste.Add(parameter);
        }

        /// <summary>
        /// The parameter binds to the first '?' placeholder, and all the others shift back by one.
        /// </summary>
        public void InsertFirst(Parameter parameter) {
            liste.Insert(0, parameter);
        }

        /// <summary>
        /// Each conversion copies the list into a new array.
        /// </summary>
        public static implicit operator Parameter[](ParameterArray parameter) {
            return parameter.liste.ToArray();
        }

        public IEnumerator<Parameter> GetEnumerator() {
            return liste.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }
    }
}
