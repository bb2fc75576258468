/*
 * Animator state behaviour that raises the EventManager put-away exit event when its state ends.
 */
using UnityEngine;

[SharedBetweenAnimators]
public class PutAwayStateHandler : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        EventManager.Instance.ExitPutAwayState();
    }
}
