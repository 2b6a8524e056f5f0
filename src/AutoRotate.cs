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
		// Spins the object around its own right axis every frame.
		transform.RotateAroundLocal( this.transform.right *10 * Time.deltaTime, 20);
	}
}
