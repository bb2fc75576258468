/*
 * Animator state behaviour: entering its state raises the EventManager zoom-enter event, and
 * leaving it turns sniper zoom on.
 */
using UnityEngine;

[SharedBetweenAnimators]
public class ZoomInStateHandler : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        EventManager.Instance.EnterZoomState();
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        EventManager.Instance.SniperZoom(true);
    }
}
