/*
 * Animator state behaviour that forwards entry to and exit from its state to the EventManager
 * reload events.
 */
using UnityEngine;

[SharedBetweenAnimators]
public class ReloadStateHandler : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        EventManager.Instance.EnterReloadState();
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        EventManager.Instance.ExitReloadState();
    }
}
