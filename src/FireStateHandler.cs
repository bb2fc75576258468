/*
 * Animator state behaviour that reports entry to and exit from its state through the EventManager
 * fire-state events.
 */
using UnityEngine;

[SharedBetweenAnimators]
public class FireStateHandler : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        EventManager.Instance.EnterFireState();
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        EventManager.Instance.ExitFireState();
    }
}
