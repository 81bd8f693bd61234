// Stand-in for the Easy Touch joystick (EasyJoystick): no on-screen stick is drawn; the host sets the axis.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
	public Vector2 JoystickAxis;
}
