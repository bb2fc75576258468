/*
 * Nodes either jump to an absolute Vector2 position or shift by a Vector2 offset.
 */
using UnityEngine;

namespace WorldMachine
{
    public interface IMovableNode
    {
        void SetPosition(Vector2 inPosition);
        void MoveNode(Vector2 shift);
    }
}
