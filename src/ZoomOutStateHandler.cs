/*
 * Animator state behaviour: entering its state turns sniper zoom off, and leaving it raises the
 * EventManager zoom-exit event.
 */
using UnityEngine;

[SharedBetweenAnimators]
public class ZoomOutStateHandler : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        EventManager.Instance.SniperZoom(false);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        EventManager.Instance.ExitZoomState();
    }
}
