/*
 * Spins the object each frame around x, y and z, reversed, at 55 degrees per second times each
 * field.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
	public float x;
	public float y;
	public float z;
	
	void Update(){
		transform.Rotate (Vector3.right * Time.deltaTime * -55f * x);
		transform.Rotate (Vector3.up * Time.deltaTime * -55f * y);
		transform.Rotate (Vector3.forward * Time.deltaTime * -55f * z);
	}

}
