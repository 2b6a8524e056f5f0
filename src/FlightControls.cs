using UnityEngine;
using XInputDotNetPure;


public class FlightControls : MonoBehaviour 
{
	public float forwardSpeed = 60.0f;
	public float maxForwardSpeed = 60.0f;
	public float xSpeed = 20.0f;
	public float ySpeed = 10.0f;
	public float maxX;
	public float maxY;
	public float minX;
	public float minY;
	public Transform currentValvePos;
	Nano nano;
	bool move;
	// Use this for initialization
	void Start()
	{
		nano = GetComponent<Nano>();
	}

	// Update is called once per frame
	void Update () 
	{
		MoveForwardAlways();
		// Forward motion continues after death; only steering stops.
		if(!nano.isDead) GetInput();
	}

    /// <summary>
    /// Move according to the stick and the WASD keys.
    /// </summary>
    private void GetInput()
    {
		//Input from new controller
		float deadzone = 0.25f;
		float x = Input.GetAxis("Horizontal");
		float y = Input.GetAxis("Vertical");
		Vector3 middle = new Vector3(x,y,0);
		// Stick input below the deadzone is ignored, and the rest is rescaled to 0..1. For
		// example, a magnitude of 0.625 becomes (0.625-0.25)/0.75 = 0.5.
		if(middle.magnitude < deadzone) middle=Vector2.zero;
		else middle = middle.normalized*((middle.magnitude-deadzone)/(1-deadzone));
		 // The stick uses ySpeed on both axes. The keys below add to it, so stick and keys stack
		 // when both are used.
		 transform.Translate(middle * ySpeed * Time.deltaTime);

		if (Input.GetKey(KeyCode.W))
		{
			transform.Translate(Vector3.up * ySpeed * Time.deltaTime);
		}
		if (Input.GetKey(KeyCode.S))
		{
			transform.Translate(Vector3.down * ySpeed * Time.deltaTime);
		}
		if (Input.GetKey(KeyCode.A))
		{
			transform.Translate(Vector3.left * xSpeed * Time.deltaTime);
		}
		if (Input.GetKey(KeyCode.D))
		{
			transform.Translate(Vector3.right * xSpeed * Time.deltaTime);
		}
    }

    /// <summary>
    /// Move the ship forward automatically always.
    /// </summary>
    private void MoveForwardAlways()
    {
        // Translate works in local space, so "forward" follows the ship's rotation.
        transform.Translate(Vector3.forward * forwardSpeed * Time.deltaTime);
    }
}
