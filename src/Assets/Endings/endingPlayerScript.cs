using UnityEngine;

/// <summary>
/// Flies an ending character around a spiral and then straight off, before loading the credits.
/// </summary>
public class endingPlayerScript : MonoBehaviour {
    public int angle;
    private float trailTime;
    public float radiius = 2f;
    public int speed=1;
    public float constFloat = 2.00f; //CHANGE DIRECTION AND SIZE OS SPIRAL
    public float minradiusSize = 0.5f; //SIZE OF SPIRAL AT START
	bool Myrotation = true;
	public endingType myType;
	Rigidbody myRB;
	// Use this for initialization
	void Start () {
       // The original trail time is cached so the straight flight can use half of it every frame
       // without compounding.
       trailTime = GetComponent<TrailRenderer>().time;
     
    }
	
	// Update is called once per frame
	void Update () {

        if (Myrotation == true)
        {

            angle = angle + speed; //speed - the larger the number more circles in x frames
            // Puts the object on a circle of radius radiius in the y-z plane. The angle is in
            // degrees, so with angle 90 and radius 2, y = 2 and z = 0.
            transform.position = new Vector3(transform.position.x, radiius * Mathf.Sin((Mathf.PI / 180) * angle), radiius * Mathf.Cos((Mathf.PI / 180) * angle));
            // z runs from -radiius to radiius, so the factor runs from minradiusSize to
            // 2*radiius+minradiusSize. With the defaults that is 0.5..4.5, giving a scale of
            // 0.25..2.25.
            transform.localScale = new Vector3((transform.position.z + radiius + minradiusSize) / constFloat, (transform.position.z + radiius + minradiusSize) / constFloat, (transform.position.z + radiius + minradiusSize) / constFloat);
            // The same factor, truncated, gives sorting orders 0..4 with the defaults, so the
            // nearer side of the circle draws on top.
            GetComponent<SpriteRenderer>().sortingOrder = (int)(transform.position.z + radiius + minradiusSize);
            GetComponent<TrailRenderer>().sortingOrder = (int)(transform.position.z + radiius + minradiusSize); //set the order on the 2d plane for drawing the character
            GetComponent<TrailRenderer>().startWidth = (transform.position.z + radiius + minradiusSize) / constFloat;
			transform.Translate(Vector3.right/10);
        }
        else
        {
			
			transform.localScale = Vector3.one; 
			GetComponent<TrailRenderer>().startWidth = 1;
            GetComponent<TrailRenderer>().time = trailTime / 2f;
			transform.Translate(Vector3.right/5);
		}
    }
	public void stopRotationAndGoWEEEEEE()
	{
		print("Called");
		// In UltraNightmareModeEnding the spiral never stops, but the scene change is still
		// scheduled.
		if (Application.loadedLevelName != "UltraNightmareModeEnding")
		{
			Myrotation =false;
		}
		print("rotations is "+Myrotation);
		// Invoke finds the method by its name, so this string must match changeScene.
		Invoke("changeScene",2); 
	}
	void changeScene()
	{
		if(myType == endingType.EASY)
		{
			Application.LoadLevel("CreditScreen"); 
		}
		else if(myType == endingType.NIGHTMARE)
		{
			Application.LoadLevel("CreditScreen");
		}
		else if(myType == endingType.ULTRANIGHTMARE)
		{
			Application.LoadLevel("CreditScreen");
		}
	}
}
