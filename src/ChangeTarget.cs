/*
 * Cycles through targets, wrapping after the last, and hands the selected one to every seek state
 * in events.
 */
using UnityEngine;

public class ChangeTarget : MonoBehaviour 
{	
	public Transform[] targets;
	
	public State_SeekTarget[] events;
	
	private int index;
	
	//--------------------------------------------------------------------------
	public void ToggleTarget() 
	{
		index++;
		if(index >= targets.Length)
		{
			index = 0;
		}
		
		for(int i = 0; i < events.Length; i++)
		{
			events[i].ChangeTarget(targets[index]);
		}
		
		Debug.Log("Toggled Target to: " + targets[index].name);
	}
}
