/*
 * Drives the player object through the maze: trigger hits update its current valve, speed, red
 * cell count and death. A two-stage choice at each splitter decides which branch it takes.
 * Entering a splitterEntry trigger starts the choice, Update records the latest left or right
 * input and shows arrows, and a block trigger locks the choice so the next Update calls Turn. Turn
 * moves the ConfigurableJoint to the chosen valve, and CheckAnswer searches that valve's subtree
 * for the heart to open the door or kill the player. Outcomes reach mainObject through
 * SendMessage.
 */
using UnityEngine;

public class Nano : MonoBehaviour {

	private const int NONE = 0;
	private const int LEFT = 1;
	private const int RIGHT = 2;
	
	public GameObject mainObject;
	public bool isDead = true;
	public GameObject currentValve;
	public GameObject currentSplitter;	
	public GameObject explosionPrefab;
	public GameObject heartExplosion;
	
	public UILabel leftText;
	public UILabel rightText;
	
	public GUIText redCountText;
	
	private FlightControls fc;
	/// <summary>
	/// Speed read from FlightControls at Start and restored by StartGame; forwardSpeed stays 0 in
	/// between.
	/// </summary>
	private float origForwardSpeed;
	private float splitEntryTime = 0;
	private bool isSplitting = false;
	private bool isChoiceLocked = false;
	/// <summary>
	/// Stays NONE until a side is pressed after entering a splitter; Turn treats NONE as too slow.
	/// </summary>
	private int lastChoice = NONE;
	
	private int redCellCount = 0;
	
	void Start () {
		fc = GetComponent<FlightControls>();
		origForwardSpeed = fc.forwardSpeed;
		fc.forwardSpeed = 0;
		leftText.text = string.Empty;
		rightText.text = string.Empty;
	}
	
	void Update () {
		redCountText.text = redCellCount + "  Red Cells";

		// Detect horizontal input.
		if((Input.GetKey(KeyCode.A)) || (Input.GetKey(KeyCode.LeftArrow)) || (Input.GetAxis("Horizontal") < -0.2f)) {
			Debug.Log("horz left " + Time.time);
		}
		if((Input.GetKey(KeyCode.D)) || (Input.GetKey(KeyCode.RightArrow)) || (Input.GetAxis("Horizontal") > 0.2f)) {
			Debug.Log("horz right " + Time.time);
		}

		if(isSplitting) {
			
			if((Input.GetKey(KeyCode.A)) || (Input.GetKey(KeyCode.LeftArrow)) || (Input.GetAxis("Horizontal") < -0.2f)) {
				leftText.text = "<--";
				rightText.text = string.Empty;
				lastChoice = LEFT;
			}
			// Checked after left, so if both sides are held in one frame RIGHT wins.
			if((Input.GetKey(KeyCode.D)) || (Input.GetKey(KeyCode.RightArrow)) || (Input.GetAxis("Horizontal") > 0.2f)) {
				leftText.text = string.Empty;
				rightText.text = "-->";
				lastChoice = RIGHT;
			}
			
			if(lastChoice == NONE) {
				leftText.text = "<--";
				rightText.text = "-->";
			}
			
			// Set by the block trigger; the turn happens on the next Update while isSplitting is
			// still true.
			if(isChoiceLocked) {
				Turn(lastChoice);
				isChoiceLocked = false;
				isSplitting = false;
				leftText.text = string.Empty;
				rightText.text = string.Empty;
			}
			
		}
	}
	
	private void Turn(int choice) {
		Debug.Log("current splitter name = " + currentSplitter);
		Debug.Log("choice " + choice);
		
		bool foundHeart = false;
		
		// Left pairs with the splitValveLeft valve placed at "door1".
		if(choice == LEFT) {
			// Only direct children of the splitter are scanned. A heart child makes the player
			// drop the joint and face the heart; otherwise the matching side valve becomes
			// currentValve and the joint moves to it.
			foreach (Transform child in currentSplitter.transform) {
				if(child.tag == "heart") {
					Debug.Log("we found the heart " + child.name);
					foundHeart = true;
					
					// remove joint
					Destroy(GetComponent<ConfigurableJoint>());
					
					transform.rotation = child.rotation;
					break;
					
				}
			
				if(child.gameObject.name.Contains("splitValveLeft")) {				
					transform.rotation = child.transform.rotation;
					currentValve = child.gameObject;

					if(GetComponent<ConfigurableJoint>()) {
						GetComponent<ConfigurableJoint>().connectedBody = currentValve.GetComponent<Rigidbody>();
					}
				}
			}
		}
		else if(choice == RIGHT) {
			foreach (Transform child in currentSplitter.transform) {
				if(child.tag == "heart") {
					Debug.Log("we found the heart right " + child.name);
					foundHeart = true;
					
					// remove joint
					Destroy(GetComponent<ConfigurableJoint>());
					
					transform.rotation = child.rotation;
					
					break;
				}
				
				if(child.gameObject.name.Contains("splitValveRight")) {				
					transform.rotation = child.transform.rotation;
					currentValve = child.gameObject;

					if(GetComponent<ConfigurableJoint>()) {
						GetComponent<ConfigurableJoint>().connectedBody = currentValve.GetComponent<Rigidbody>();
					}
				}
			}
		}
		else {
			Die("slow");
			return;
		}
		
		// Without a direct heart child, correctness depends on whether the chosen valve leads to
		// the heart.
		if(!foundHeart) {
			// need to check right or wrong...
			CheckAnswer(choice);
		}
	}
	
	private void CheckAnswer(int choice) {
		// did we find the heart on this side?
		Transform ourHeart = FindTransform(currentValve.transform, "heart");
		if(ourHeart == null) {
			// lock the door, then explode
			
			if(choice == RIGHT) {
				currentSplitter.transform.FindChild("doorRight").animation.Play("VDoors_closedloop");
			}
			else {
				currentSplitter.transform.FindChild("doorLeft").animation.Play("VDoors_closedloop");
			}
			
			
			Debug.Log("wrong answer");
			Die("wrong");
		}
		else {
			if(choice == RIGHT) {
				currentSplitter.transform.FindChild("doorRight").animation.Play("VDoors_openloop");
			}
			else {
				currentSplitter.transform.FindChild("doorLeft").animation.Play("VDoors_openloop");
			}
			
			Debug.Log("right answer");
		}
	}
	
	private Transform FindTransform(Transform parent, string name) {
		
		if(parent.name == name) {
			return parent;
		}

		// GetComponentsInChildren returns the parent and its active descendants; the first match
		// by name wins, and null is returned if none matches.
		Transform[] children = parent.GetComponentsInChildren<Transform>();
		foreach(Transform child in children) { 
			if(child.name == name) {
				return child;
			}
		}
		return null;

	}

	void OnTriggerEnter(Collider col) {
		Debug.Log("hit " + col.transform.tag);
		
		// Each shifter adds 1 to forwardSpeed while it is below maxForwardSpeed.
		if(col.gameObject.tag == "shifter" && fc.forwardSpeed < fc.maxForwardSpeed) {
			fc.forwardSpeed ++;
		}
		
		if(col.gameObject.tag == "redcell") {
			
			redCellCount++;
			
			// The collider sits on a child, so its parent is the cell object removed here.
			Destroy(col.gameObject.transform.parent.gameObject);
			if(fc.forwardSpeed < fc.maxForwardSpeed) {
				fc.forwardSpeed += 3;
			}
		}
		
		if(col.gameObject.tag == "whitecell") {
			// we died
			Destroy(col.gameObject.transform.parent.gameObject);
			Die("hit");
		}
		
		if(col.gameObject.tag == "block") {
			Debug.Log("triggered block");
			// Locks whatever lastChoice holds at this moment.
			isChoiceLocked = true;
		}
		
		if(col.gameObject.tag == "clump") {
			Destroy(col.gameObject);
			Die("hit");
		}
		
		if(col.gameObject.tag == "heart") {
			Debug.Log("triggered heart");
			audio.Play();
			SetVisibility(false);
			// The explosion takes the heart object's rotation before that object, the collider's
			// parent, is destroyed.
			Instantiate(heartExplosion, transform.position + (5*transform.forward), col.gameObject.transform.parent.rotation);
			Destroy(col.gameObject.transform.parent.gameObject);
			
			fc.forwardSpeed = 0;
			mainObject.SendMessage("LevelComplete", SendMessageOptions.DontRequireReceiver);
		}
		
		if(col.gameObject.tag == "valve") {
			currentValve = col.gameObject;
			Debug.Log("triggered " + col.gameObject.name);

			// Reconnects the joint to the valve just entered.
			if(GetComponent<ConfigurableJoint>()) {
				GetComponent<ConfigurableJoint>().connectedBody = col.gameObject.GetComponent<Rigidbody>();
			}
			
		}
		
		if(col.gameObject.tag == "heartEntry") {
			// remove joint
			Destroy(GetComponent<ConfigurableJoint>());
			transform.rotation = col.gameObject.transform.rotation;
			Debug.Log("triggered heartEntry");
			
		}
		
		if(col.gameObject.tag == "splitterEntry") {
			Debug.Log("Hit Splitter");
			// The trigger is a child of the splitter, so its parent is the object whose children
			// Turn scans.
			currentSplitter = col.transform.parent.gameObject;
			
			splitEntryTime = Time.time;
			isSplitting = true;
			lastChoice = NONE;
		}
	}
	
	/// <summary>
	/// cause is "slow" (no side chosen), "wrong" (branch without the heart) or "hit" (white cell or
	/// clump), and it is passed with the NanoDied message.
	/// </summary>
	private void Die(string cause) {
		audio.Play();
		GameObject explode = (GameObject)Instantiate(explosionPrefab, transform.position + (5*transform.forward), transform.rotation);
		
		Destroy(GetComponent<ConfigurableJoint>());
		
		fc.forwardSpeed = 0;
		mainObject.SendMessage("NanoDied", cause, SendMessageOptions.DontRequireReceiver);
		leftText.text = string.Empty;
		rightText.text = string.Empty;
		
		isSplitting = false;
		isChoiceLocked = false;
		
		SetVisibility(false);
		isDead = true;
	}
	
	public void SetVisibility(bool on) {
		if(on) {
			transform.FindChild("bomb").gameObject.renderer.enabled = true;
			transform.FindChild("cage").gameObject.renderer.enabled = true;
		}
		else {
			transform.FindChild("bomb").gameObject.renderer.enabled = false;
			transform.FindChild("cage").gameObject.renderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Restores the speed saved in Start and shows the model again; it does not reconnect the
	/// joint.
	/// </summary>
	private void StartGame() {
			SetVisibility(true);
			isDead = false;
			leftText.text = string.Empty;
			rightText.text = string.Empty;
			fc.forwardSpeed = origForwardSpeed;
	}
}
