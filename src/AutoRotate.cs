using UnityEngine;

public class AutoRotate : MonoBehaviour 
{
	public float speed = 10.0f;
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Spins the object around its own right axis, speed radians a second.
		transform.RotateAroundLocal(Vector3.right, speed * Time.deltaTime);
	}
}
