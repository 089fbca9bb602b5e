/*
 * A state with no behaviour of its own; IsDone always returns true.
 */
using UnityEngine;

namespace FSM {
	public class EmptyState : State {

	}
}
