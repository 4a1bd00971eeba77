/*
 * Calls Partytrack.start once at scene start; Update does nothing.
 */
using UnityEngine;

public class launch : MonoBehaviour 
{
	void Start() 
	{
		Partytrack.start(1, "sample");
	}

	void Update () 
	{
	
	}
}
