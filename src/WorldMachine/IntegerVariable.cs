/*
 * A machine variable holding an int, with arithmetic methods that write their answer into a third
 * variable.
 */
using UnityEngine;

namespace WorldMachine
{
    public class IntegerVariable : Variable
    {
        [SerializeField] int integerValue;

        public int IntegerValue { get { return integerValue; } set { integerValue = value; } }

        [AssignValueMethod]
        public void Assign(IntegerVariable variable)
        {
            integerValue = variable.integerValue;
        }

        /// <summary>
        /// Each operation reads both operands before writing, so result may be this or second; for
        /// 7 and 2, Add gives 9, Substract 5 and Multiply 14.
        /// </summary>
        [AddMethod]
        public void Add(IntegerVariable second, IntegerVariable result)
        {
            result.integerValue = integerValue + second.integerValue;
        }

        [SubstractMethod]
        public void Substract(IntegerVariable second, IntegerVariable result)
        {
            result.integerValue = integerValue - second.integerValue;
        }

        [MultiplyMethod]
        public void Multiply(IntegerVariable second, IntegerVariable result)
        {
            result.integerValue = integerValue * second.integerValue;
        }

        /// <summary>
        /// Integer division truncates toward zero, so 7 / 2 is 3 and -7 / 2 is -3; a zero divisor
        /// throws DivideByZeroException.
        /// </summary>
        [DivideMethod]
        public void Divide(IntegerVariable second, IntegerVariable result)
        {
            result.integerValue = integerValue / second.integerValue;
        }

        public override string ToString()
        {
            return integerValue.ToString();
        }
    }
}
