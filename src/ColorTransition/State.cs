/*
 * Four color states in the order None, Green, Yellow and Red.
 */
using UnityEngine;

namespace ColorTransition
{
    public enum State
    {
        None,
        Green,
        Yellow,
        Red,
    }
}
