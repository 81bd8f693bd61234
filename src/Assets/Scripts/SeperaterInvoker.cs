using UnityEngine;

public class SeperaterInvoker : MonoBehaviour
{
	public SeperatorParentScript seperaterParentScript;
	// Use this for initialization
	void Start ()
	{
		seperaterParentScript.startThis();
	}
}
