/*
 * Pushes a Rigidbody across the XZ plane from a VariableJoystick, mapping vertical input to
 * forward and horizontal input to right, as a velocity change each physics step.
 */
using UnityEngine;

public class JoystickPlayerExample : MonoBehaviour
{
	public float speed;
	//can use variable joystick or fixed joystick
	public VariableJoystick variableJoystick;
	public Rigidbody rb;
	
    public void FixedUpdate()
    {
		Vector3 direction = Vector3.forward * variableJoystick.Vertical + Vector3.right * variableJoystick.Horizontal;
		rb.AddForce(direction * speed * Time.fixedDeltaTime, ForceMode.VelocityChange);
    }
}
