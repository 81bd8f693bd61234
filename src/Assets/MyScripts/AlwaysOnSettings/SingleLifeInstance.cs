/*
 * Keeps the most recently awakened instance in a static field and shows or hides its first child.
 */
using UnityEngine;

public class SingleLifeInstance : MonoBehaviour
{
	public static SingleLifeInstance Instance;

	void Awake ()
	{
		Instance = this;
	}

	public void HideLife ()
	{
		transform.GetChild (0).gameObject.SetActive (false);
	}

	public void ShowLife ()
	{
		transform.GetChild (0).gameObject.SetActive (true);
	}
}
