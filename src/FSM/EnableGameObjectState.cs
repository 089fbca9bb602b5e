/*
	This is a state that will enable or disable a GameObject. It works well with other FSM states..
*/

using UnityEngine;

namespace FSM {
	/// <summary>
	/// Sets target active or inactive on each entry, according to enable.
	/// </summary>
	public class EnableGameObjectState : State 
	{
		public GameObject target;
		public bool enable;
		
		void OnEnable(){
			target.SetActive(enable);
		}
	}
}
