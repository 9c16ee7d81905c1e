/*
 * When the closing animation state is left, sends "OnPnlMovedOut" to the animated object's parent
 * if it has a receiver.
 */
using UnityEngine;

public class Pnl_DownNUp_ClosingScript : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.transform.parent.SendMessage("OnPnlMovedOut", SendMessageOptions.DontRequireReceiver);
    }
}
