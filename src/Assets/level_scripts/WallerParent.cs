/*
 * Builds a ring or strip of copies of one prefab around this object when it starts, and can then
 * trigger their growth one by one. Start pushes the four scaling settings onto the prefab's
 * WallerScript so that the copies carry them. It then moves this object to the origin, unrotated,
 * while InstantiateWallers places and parents the copies, and restores the saved position and
 * rotation afterwards so the copies follow. When sequencedwaller is set, increasescaleofchild
 * walks the children in sibling order, calling sequencedscaling on one per second and starting
 * over after the last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WallerParent : MonoBehaviour {

	public GameObject ObjecttoGenerate;
	/// <summary>
	/// Read from localScale.x in Start; half of it is the distance from the centre to each edge
	/// where copies are placed.
	/// </summary>
	public float scaleofcube;
	/// <summary>
	/// Read from localScale.y; only the wall layout uses it, for the y of its top and bottom rows.
	/// </summary>
	public float scaleofcubey;
	private Vector3 currentposition;
	private Vector3 currentRotation;

	public float maxscaley;
	public float minscaley;
	public float speedofincreasing;
	public float speedofdecreasing;
	public bool sequencedwaller;

	public size sizeofWaller;
	/// <summary>
	/// Number of children after layout, including any that existed before; it bounds the index used
	/// by increasescaleofchild.
	/// </summary>
	int childcount;
	public enum size{
		small,big,wall
	}

	// Use this for initialization
	void Start () {
		ObjecttoGenerate.GetComponent<WallerScript>().maxscaley=maxscaley;
		ObjecttoGenerate.GetComponent<WallerScript>().minscaley=minscaley;
		ObjecttoGenerate.GetComponent<WallerScript>().speedofincreasing=speedofincreasing;
		ObjecttoGenerate.GetComponent<WallerScript>().speedofdecreasing=speedofdecreasing;
		scaleofcube = transform.localScale.x;
		scaleofcubey = transform.localScale.y;
		currentposition = transform.position;
		currentRotation = transform.eulerAngles;
		// Copies are created at coordinates computed around the origin, so the parent is zeroed
		// first; once the saved pose is restored, the parented copies move and turn with it.
		transform.position =  new Vector3(0f,0f,0f);
		transform.eulerAngles =  new Vector3(0f,0f,0f);
		InstantiateWallers();
		transform.eulerAngles = currentRotation;
		transform.position = currentposition;
		if(sequencedwaller){
			StartCoroutine(increasescaleofchild());
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void InstantiateWallers(){
		if(sizeofWaller == size.big){
			// With scaleofcube 10, each edge gets copies at -2.5, 0 and 2.5, inset 2.5 from the
			// corners. The four loops run clockwise (top left to right, right edge downward,
			// bottom right to left, left edge upward), and the rotations 0, 270, 180 and 90 point
			// each copy's up away from the centre. This also fixes the sibling order used for
			// sequencing.
			for(float i = -scaleofcube/2f +2.5f; i <= scaleofcube/2f -2.5f; i += 2.5f){
				GameObject tempInstantiated = Instantiate(ObjecttoGenerate,new Vector3(i,scaleofcube/2f,0f),Quaternion.Euler(0f,0f,0f)) as GameObject;
				tempInstantiated.transform.parent = transform;
			}
			for(float i = scaleofcube/2f -2.5f; i >= -scaleofcube/2f +2.5f; i -= 2.5f){
				GameObject tempInstantiated = Instantiate(ObjecttoGenerate,new Vector3(scaleofcube/2f,i,0f),Quaternion.Euler(0f,0f,270f)) as GameObject;
				tempInstantiated.transform.parent = transform;
			}
			for(float i = scaleofcube/2f -2.5f; i >= -scaleofcube/2f +2.5f; i -= 2.5f){
				GameObject tempInstantiated = Instantiate(ObjecttoGenerate,new Vector3(i,-scaleofcube/2f,0f),Quaternion.Euler(0f,0f,180f)) as GameObject;
				tempInstantiated.transform.parent = transform;
			}
			for(float i = -scaleofcube/2f +2.5f; i <= scaleofcube/2f -2.5f; i += 2.5f){
				GameObject tempInstantiated = Instantiate(ObjecttoGenerate,new Vector3(-scaleofcube/2f,i,0f),Quaternion.Euler(0f,0f,90f)) as GameObject;
				tempInstantiated.transform.parent = transform;
			}
		}
		else if(sizeofWaller == size.small){
			// Starts at the middle of each edge and steps 1 unit toward one corner only; with
			// scaleofcube 3 the top gets copies at x = 0 and 1, so each edge is only half covered.
			for(float i = 0f; i <= scaleofcube/2f -0.5f; i++){
				GameObject tempInstantiated = Instantiate(ObjecttoGenerate,new Vector3(i,scaleofcube/2f,0f),Quaternion.Euler(0f,0f,0f)) as GameObject;
				tempInstantiated.transform.parent = transform;
			}
			for(float i = 0f; i >= -scaleofcube/2f +0.5f; i--){
				GameObject tempInstantiated = Instantiate(ObjecttoGenerate,new Vector3(scaleofcube/2f,i,0f),Quaternion.Euler(0f,0f,270f)) as GameObject;
				tempInstantiated.transform.parent = transform;
			}
			for(float i = 0f; i >= -scaleofcube/2f +0.5f; i--){
				GameObject tempInstantiated = Instantiate(ObjecttoGenerate,new Vector3(i,-scaleofcube/2f,0f),Quaternion.Euler(0f,0f,180f)) as GameObject;
				tempInstantiated.transform.parent = transform;
			}
			for(float i = 0f; i <= scaleofcube/2f -0.5f; i++){
				GameObject tempInstantiated = Instantiate(ObjecttoGenerate,new Vector3(-scaleofcube/2f,i,0f),Quaternion.Euler(0f,0f,90f)) as GameObject;
				tempInstantiated.transform.parent = transform;
			}
		}
		if(sizeofWaller == size.wall){
			// Only top and bottom rows, 2.5 apart and inset 1 from one end; scaleofcube 10 gives x
			// = -4, -1.5, 1, 3.5 on top and 4, 1.5, -1, -3.5 on the bottom.
			for(float i = -scaleofcube/2f + 1f; i <= scaleofcube/2f -0.5f; i += 2.5f){
				GameObject tempInstantiated = Instantiate(ObjecttoGenerate,new Vector3(i,scaleofcubey/2f,0f),Quaternion.Euler(0f,0f,0f)) as GameObject;
				tempInstantiated.transform.parent = transform;
			}
			for(float i = scaleofcube/2f -2.5f; i >= -scaleofcube/2f +2.5f; i -= 2.5f){
			}
			for(float i = scaleofcube/2f -1f; i >= -scaleofcube/2f +0.5f; i -= 2.5f){
				GameObject tempInstantiated = Instantiate(ObjecttoGenerate,new Vector3(i,-scaleofcubey/2f,0f),Quaternion.Euler(0f,0f,180f)) as GameObject;
				tempInstantiated.transform.parent = transform;
			}
			for(float i = -scaleofcube/2f +2.5f; i <= scaleofcube/2f -2.5f; i += 2.5f){
			}
		}

		foreach(Transform child in transform){
			childcount++;
		}
	}

	IEnumerator increasescaleofchild(){
		int i =0;
		// Triggers one child per second in index order; with the big layout this goes clockwise
		// from the top-left copy.
		while(i < childcount){
			transform.GetChild(i).GetComponent<WallerScript>().sequencedscaling();
			i++;
			yield return new WaitForSeconds(1f);
		}
		// Restarts from index 0 by launching a fresh coroutine, so the cycle repeats while this
		// object is active; with no children it ends.
		if(childcount > 0){
			StartCoroutine(increasescaleofchild());
		}
	}
}
