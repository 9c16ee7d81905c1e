/*
 * When the opening animation state is left, sends "OnPnlMovedIn" to the animated object's parent
 * if it has a receiver.
 */
using UnityEngine;

public class Pnl_DownNUp_OpeningScript : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.transform.parent.SendMessage("OnPnlMovedIn", SendMessageOptions.DontRequireReceiver);
    }
}
