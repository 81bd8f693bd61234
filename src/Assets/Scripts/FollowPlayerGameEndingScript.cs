using UnityEngine;
using UnityEngine.UI;

public class FollowPlayerGameEndingScript: MonoBehaviour {
    private float xpos;
	private float ypos;
	public Transform target;
	public Transform thistransform;
	private Vector2 velocity;
	public float smoothtimex;			//between 0.3 and 2
	public float smoothtimey;			//between 0.3 and 2
	private SpriteRenderer frontBg;
    public float maxX;
    private bool sceneChanging;
    public Transform gf;

    // Use this for initialization
    void Start()
    {
        thistransform = transform;
        frontBg = ExtensionMethods.findChildInHirarchyWithName(transform, "background other").gameObject.GetComponent<SpriteRenderer>();
    }
    
    // Update is called once per frame
    void Update()
    {
        xpos = Mathf.SmoothDamp(thistransform.position.x,target.position.x,ref velocity.x, smoothtimex);
        ypos = Mathf.SmoothDamp(thistransform.position.y, target.position.y, ref velocity.y, smoothtimey);

        if(transform.position.x > maxX){
            frontBg.color = frontBg.color + new Color(0, 0, 0, 0.01f);
            if (!sceneChanging)
            {
                sceneChanging = true;
                gf.GetComponent<endingPlayerScript>().stopRotationAndGoWEEEEEE();
            }
        }
    }
    // LateUpdate is called after Update each frame
    void LateUpdate()
    {
        // Set the position of the camera's transform to be the same as the player's, but along the appropriate axises.
        transform.position = new Vector3(xpos, transform.position.y, transform.position.z);
    }
}
