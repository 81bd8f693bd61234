// Stand-in for the 2D light plugin (Light2DEmitter): a renderer is not rebuilt. It holds the light's
// material, whose render queue the game sets; no light is drawn.
using UnityEngine;

public class Light2DEmitter : MonoBehaviour
{
	public Material lightMaterial = new Material();
}
