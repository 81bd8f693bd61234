/*
 * Each frame, eases a UI element's local position toward a target of 80 units per g of device
 * acceleration on x and y.
 */
using UnityEngine;

public class Tilt : MonoBehaviour
{
	private float xrot;
	
	private float xpos;
	
	private float ypos;
	
	public Tilt()
	{
	}
	
	private void Start()
	{
	}
	
	private void Update()
	{
		// A factor of 10 × deltaTime closes about a sixth of the gap per frame at 60 fps (10/60),
		// which smooths sensor jitter.
		this.xpos = Mathf.Lerp(base.GetComponent<RectTransform>().localPosition.x, Input.acceleration.x * 80f, 10f * Time.deltaTime);
		this.ypos = Mathf.Lerp(base.GetComponent<RectTransform>().localPosition.y, Input.acceleration.y * 80f, 10f * Time.deltaTime);
		base.GetComponent<RectTransform>().localPosition = new Vector3(this.xpos, this.ypos, 0f);
	}
}
