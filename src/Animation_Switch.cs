/*
 * Clears the BumpDown and BumpUp animator bools each time the animator enters the state this
 * behaviour is attached to.
 */
using UnityEngine;

public class Animation_Switch : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool("BumpDown", false);
		animator.SetBool("BumpUp", false);	
	}
}
