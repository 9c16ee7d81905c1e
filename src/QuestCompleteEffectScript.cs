/*
 * Tells the QuestUI on the animator's grandparent when the completion animation state exits.
 */
using UnityEngine;

public class QuestCompleteEffectScript : StateMachineBehaviour {
    
    override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        animator.transform.parent.parent.GetComponent<QuestUI>().QuestCompleteEffectFinished();
    }
}
