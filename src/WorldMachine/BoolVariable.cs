/*
 * A machine variable holding a bool, copied from another variable and printed as True or False.
 */
using UnityEngine;

namespace WorldMachine
{
    public class BoolVariable : Variable
    {
        [SerializeField] bool boolValue;

        public bool BoolValue { get { return boolValue; } set { boolValue = value; } }

        [AssignValueMethod]
        public void Assign(BoolVariable variable)
        {
            boolValue = variable.boolValue;
        }

        public override string ToString()
        {
            return boolValue.ToString();
        }
    }
}
