// Stand-in for Unity's animation types (Animator, AnimatorStateInfo, StateMachineBehaviour):
// there is no state machine; the Animator keeps its bool parameters and the host calls the state
// scripts' messages.
using System.Collections.Immutable;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		// Replaced, never changed in place, so a copy made by Instantiate keeps its own values.
		ImmutableDictionary<string, bool> bools = ImmutableDictionary<string, bool>.Empty;

		/// <summary>
		/// True while the animator runs: enabled on an active object.
		/// </summary>
		public bool isInitialized
		{
			get { return isActiveAndEnabled; }
		}

		public void SetBool(string name, bool value)
		{
			bools = bools.SetItem(name, value);
		}

		/// <summary>
		/// False for a parameter never set.
		/// </summary>
		public bool GetBool(string name)
		{
			bool value;
			bools.TryGetValue(name, out value);
			return value;
		}
	}

	public struct AnimatorStateInfo
	{
	}

	/// <summary>
	/// A script on an animator state; override the messages it should answer.
	/// </summary>
	public class StateMachineBehaviour : Object
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
		{
		}
	}
}
