/*
 * Clears the animator's "Bump" flag whenever this state machine is entered.
 */
using UnityEngine;

public class Switch : StateMachineBehaviour {
	override public void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
	{
		animator.SetBool ("Bump", false);
	}

}
