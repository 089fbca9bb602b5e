/*
	This is a state that enables or disables a list of GameObjects..
*/

using System.Collections.Generic;

using UnityEngine;

namespace FSM {
	/// <summary>
	/// Applies active to every object in the list. A null entry throws.
	/// </summary>
	public class SetGameObjectsActiveState : State 
	{
		public List<GameObject> objects;
		public bool active;

		void OnEnable(){
			for(int i=0; i < objects.Count; i++)
			{
				objects[i].SetActive(active);
			}
		}
	}
}
