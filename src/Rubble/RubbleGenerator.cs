/*
 * Spawns rubble once at start inside the rectangle set by four marker transforms, inset one unit
 * on each side, at depth 5.5 with a random spin about z. The deadly pieces are counted within the
 * total, not added to it.
 */
using UnityEngine;

public class RubbleGenerator : MonoBehaviour {

	public Transform leftpoint;
	public Transform rightpoint;
	public Transform toppoint;
	public Transform downpoint;
	public GameObject rubble;
	public GameObject deadlyrubble;
	[Range(5,300)]
	public int noOfRubbletoGenerate = 0;
	[Range(5,100)]
	public int noOfDeadlyRubbletoGenerate = 0;
	// Use this for initialization
	void Start () {
		for(int i =0;i<noOfRubbletoGenerate;i++){
			// Example: a total of 50 with 10 deadly gives ten deadly and forty plain pieces. A
			// deadly count above the total yields only deadly pieces.
			if(i<noOfDeadlyRubbletoGenerate){
				Instantiate(deadlyrubble,new Vector3(Random.Range(leftpoint.position.x+1,rightpoint.position.x-1),Random.Range(toppoint.position.y-1,downpoint.position.y+1),5.5f),Quaternion.Euler(0,0,Random.Range(0,360)));
			}else{
				GameObject tempInstantiated = Instantiate(rubble,new Vector3(Random.Range(leftpoint.position.x+1,rightpoint.position.x-1),Random.Range(toppoint.position.y-1,downpoint.position.y+1),5.5f),Quaternion.Euler(0,0,Random.Range(0,360))) as GameObject;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
