/*
 * On leaving this animator state, tells the grandparent's InGameUIMgr that the ad banner is
 * closed.
 */
using UnityEngine;

public class AdBannerCloseScript : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.transform.parent.parent.GetComponent<InGameUIMgr>().SetAdBannerClosed();
    }
}
