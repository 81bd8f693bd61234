using UnityEngine;

public class RotateAroundForever : MonoBehaviour {
	
	int ballangle;
	bool rotateClockwise;
	Vector3 pauseVelocity;
	float trailTime;
	
	bool isPause;
	public float radius;
	//by how many degrees you want to increment the angle ?
	public	int speed;	
	public int BallAngle 
	{
		get
		{
						return ballangle;		
				}
	}

	public void OnEnable()
	{
		PlayerControllerM.OnPaused +=new PlayerControllerM.PausedAction(PauseGF);
		PlayerControllerM.OnUnPaused += new PlayerControllerM.PausedAction(UnPauseGF);
	}
	public void OnDisable()
	{
		PlayerControllerM.OnPaused -=new PlayerControllerM.PausedAction(PauseGF);
		PlayerControllerM.OnUnPaused -= new PlayerControllerM.PausedAction(UnPauseGF);
	}


	void Start () {
			//only in editor instantiated  particle recquire sorting Layer ID to be set
			GetComponent<TrailRenderer>().sortingLayerID = GetComponent<SpriteRenderer>().sortingLayerID;
			trailTime = GetComponent<TrailRenderer> ().time;
			isPause = false;
	}
	
	void FixedUpdate () {
			if (!isPause)
			{
							if (rotateClockwise) {
					
										changevelocityclock ();
							} else {
										changevelocitycounter ();
								}

			}
		
	}
	public void ReverseOrientation()
	{
		rotateClockwise = !rotateClockwise;
	}
	void changevelocityclock()
	{
		//to see wher for next frame we need to move
		Vector2 velocity = new Vector2(radius*Mathf.Cos(Mathf.Deg2Rad*ballangle)
		                               ,radius*Mathf.Sin(Mathf.Deg2Rad*ballangle));
		
		//make the ball move in its orbit 360 orbit
		ballangle -= speed;
		if (ballangle < 0){
			ballangle += 360;
		}
		if (transform.rotation.eulerAngles.z > 360)
		{
		} 

		GetComponent<Rigidbody>().velocity = velocity;
	}
	void changevelocitycounter()
	{
		//to see where for next frame we need to move
		Vector2 velocity = new Vector2(radius*Mathf.Cos(Mathf.Deg2Rad*ballangle)
		                               ,radius*Mathf.Sin(Mathf.Deg2Rad*ballangle));
		
		//make the ball move in its orbit 360 orbit
		ballangle += speed;
		if (ballangle > 360){
			ballangle -= 360;
		}
		if (transform.rotation.eulerAngles.z > 360)
		{
		} 
		GetComponent<Rigidbody>().velocity = velocity;
	}
	public void PauseGF()
	{
			isPause = true;
			GetComponent<TrailRenderer> ().time = Mathf.Infinity;
			pauseVelocity = GetComponent<Rigidbody> ().velocity;
			GetComponent<Rigidbody> ().velocity = Vector2.zero;
	}
	public void UnPauseGF()
	{
			isPause = false;
		GetComponent<TrailRenderer> ().time = trailTime;
		GetComponent<Rigidbody> ().velocity = pauseVelocity;
	}


}
