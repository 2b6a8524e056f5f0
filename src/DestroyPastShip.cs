using UnityEngine;

public class DestroyPastShip : MonoBehaviour {


	// Use this for initialization
	public GameObject ship;
	void Start () {
		ship = GameObject.FindGameObjectWithTag("ship");
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Removes this object once the ship is more than 20 units beyond it along z.
		if(this.transform.position.z+20 < ship.transform.position.z)
			Destroy(this.gameObject);
	}
}
