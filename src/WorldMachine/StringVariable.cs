/*
 * A machine variable holding a string, empty by default.
 */
using UnityEngine;

namespace WorldMachine
{
    public class StringVariable : Variable
    {
        [SerializeField] string value = "";

        public string Value { get { return value; } set { this.value = value; } }

        [AssignValueMethod]
        public void Assign(StringVariable variable)
        {
            value = variable.value;
        }

        public override string ToString()
        {
            // Returns the text itself, without quotes.
            return value;
        }
    }
}
