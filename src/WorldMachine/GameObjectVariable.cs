/*
 * A machine variable holding a reference to a GameObject.
 */
using UnityEngine;

namespace WorldMachine
{
    public class GameObjectVariable : Variable
    {
        [SerializeField] GameObject gameObject;

        public GameObject GameObject { get { return gameObject; } set { gameObject = value; } }

        [AssignValueMethod]
        public void Assign(GameObjectVariable variable)
        {
            gameObject = variable.gameObject;
        }

        /// <summary>
        /// Unity's null check is also true for a destroyed object, so that prints "null" as well;
        /// otherwise the object's name is shown.
        /// </summary>
        public override string ToString()
        {
            return gameObject == null ? "null" : gameObject.name;
        }
    }
}
