/*
 * Builds a random chain of pipe pieces and removes a built level by tag. The chain starts from a
 * valve at the world origin, ends at a heart, and gets clumps and cells scattered along it.
 * GenerateLevel grows the chain from lastPiece and parents each new piece under the previous one.
 * The finished hierarchy is therefore a tree in which only the branch extended at each splitter
 * has the heart among its descendants, and Nano relies on this when it checks a turn. It also ties
 * Nano's ConfigurableJoint to the first valve and sets levelLoaded on Main when done.
 */
using UnityEngine;

public class MazeGen : MonoBehaviour {

	public GameObject valvePrefab;
	public GameObject splitterPrefab;
	public GameObject heartPrefab;
	public GameObject clumpAprefab;
	public GameObject clumpBprefab;
	public int size = 4;
	public GameObject overheadCamera;
	public GameObject whiteCellPrefab;
	public GameObject redCellPrefab;

	public Main main;
	public Nano nano;

	/// <summary>
	/// Carries the linear limit between levels. It is copied from Nano's joint when one exists and
	/// applied to a freshly added joint after Nano has destroyed its own (it does so on death and
	/// at the heart).
	/// </summary>
	private SoftJointLimit theLimit = new SoftJointLimit();
	/// <summary>
	/// Tip of the path being grown; each new piece is positioned relative to it and parented under
	/// it.
	/// </summary>
	private GameObject lastPiece;

	
	void Start () {
		// Overwrites any inspector value with the Main on this same GameObject; GenerateLevel
		// writes levelLoaded on it.
		main = gameObject.GetComponent<Main>();
	}
	
	void Update () {
	}
	
	/// <summary>
	/// The parameter shadows the size field; only the argument is used here.
	/// </summary>
	public void GenerateLevel(int size) {
		lastPiece = (GameObject)Instantiate(valvePrefab, Vector3.zero, Quaternion.identity);
		lastPiece.name = "origValve";
		
		// reconnect the existing joint
		if(nano.GetComponent<ConfigurableJoint>()) {
			nano.GetComponent<ConfigurableJoint>().connectedBody = lastPiece.GetComponent<Rigidbody>();
			// Remembered so that a joint re-added on a later level gets the same limit.
			theLimit = nano.GetComponent<ConfigurableJoint>().linearLimit;
		}
		// apply a new one
		else {
			ConfigurableJoint joint = nano.gameObject.AddComponent<ConfigurableJoint>();
			joint.connectedBody = lastPiece.GetComponent<Rigidbody>();
			// Locking x and y leaves Nano free to move only along the joint's z axis relative to
			// the connected valve.
			joint.xMotion = ConfigurableJointMotion.Locked;
			joint.yMotion = ConfigurableJointMotion.Locked;
			joint.zMotion = ConfigurableJointMotion.Free;
			joint.linearLimit = theLimit;
		}

		// i counts splitters, not pieces. Plain valves leave it unchanged, so path length is
		// random. Example with size 1: after origValve, each pass adds a valve (chance 2 in 3) or
		// splitter0 (chance 1 in 3, i becomes 1 and the loop ends).
		int i = 0;
		while(i < size) {
						
			// A splitter is never extended in line. The next pass adds valves at both doors and
			// continues from one picked at random, leaving the other as a dead-end branch. Names
			// use the already incremented i, so splitter0 is followed by splitValveLeft1.
			if(lastPiece.transform.name.Contains("splitter")) {
				GameObject newLeftValve = (GameObject)Instantiate(valvePrefab);
				newLeftValve.name = "splitValveLeft" + i;
				Transform leftEntry = lastPiece.transform.FindChild("door1");
				newLeftValve.transform.rotation = leftEntry.rotation;
				newLeftValve.transform.position = leftEntry.position;
				AddClumpToValve(newLeftValve);
				AddCellsToValve(newLeftValve);

				GameObject newRightValve = (GameObject)Instantiate(valvePrefab);
				newRightValve.name = "splitValveRight" + i;
				Transform rightEntry = lastPiece.transform.FindChild("door2");
				newRightValve.transform.rotation = rightEntry.rotation;
				newRightValve.transform.position = rightEntry.position;
				AddClumpToValve(newRightValve);
				AddCellsToValve(newRightValve);

				newLeftValve.transform.parent = lastPiece.transform;
				newRightValve.transform.parent = lastPiece.transform;

				// Random.Range with int arguments excludes the max, so this picks 0 or 1 with
				// equal chance.
				if(Random.Range(0,2) == 0) {
					lastPiece = newLeftValve;
				}
				else {
					lastPiece = newRightValve;
				}
			}
			else if(Random.Range(0, 3) == 0) {
				GameObject newsplitter = (GameObject)Instantiate(splitterPrefab);
				newsplitter.name = "splitter" + i;
				PipeSegment ps = (PipeSegment)lastPiece.GetComponent("PipeSegment");
				newsplitter.transform.rotation = lastPiece.transform.rotation;
				// A splitter starts at the previous piece's End bone, which PipeSegment finds in
				// Awake.
				newsplitter.transform.position = ps.tubeEnd.position;
				newsplitter.transform.parent = lastPiece.transform;
				lastPiece = newsplitter;
				i++;
			}
			else {
				GameObject newValve = (GameObject)Instantiate(valvePrefab);
				newValve.name = "valve" + i;
				PipeSegment loc = (PipeSegment)lastPiece.GetComponent("PipeSegment");
				newValve.transform.rotation = lastPiece.transform.rotation;
				// Valves are spaced 180 units along the previous piece's forward axis, measured
				// from its Root bone.
				newValve.transform.position = loc.tubeRoot.position + 180 * lastPiece.transform.forward;
				newValve.transform.parent = lastPiece.transform;
				AddClumpToValve(newValve);
				AddCellsToValve(newValve);
				lastPiece = newValve;
			}
		
		}
		
		
		// With size above zero the loop can only exit right after placing a splitter, so this fans
		// it out into two valves. With size 0 or less the chain is just origValve and this is
		// skipped.
		if(lastPiece.transform.name.Contains("splitter")) {
				GameObject newLeftValve = (GameObject)Instantiate(valvePrefab);
				newLeftValve.name = "splitValveLeft" + i;
				Transform leftEntry = lastPiece.transform.FindChild("door1");
				newLeftValve.transform.rotation = leftEntry.rotation;
				newLeftValve.transform.position = leftEntry.position;
				AddClumpToValve(newLeftValve);
				AddCellsToValve(newLeftValve);

				GameObject newRightValve = (GameObject)Instantiate(valvePrefab);
				newRightValve.name = "splitValveRight" + i;
				Transform rightEntry = lastPiece.transform.FindChild("door2");
				newRightValve.transform.rotation = rightEntry.rotation;
				newRightValve.transform.position = rightEntry.position;
				AddClumpToValve(newRightValve);
				AddCellsToValve(newRightValve);

				newLeftValve.transform.parent = lastPiece.transform;
				newRightValve.transform.parent = lastPiece.transform;

				if(Random.Range(0,2) == 0) {
					lastPiece = newLeftValve;
				}
				else {
					lastPiece = newRightValve;
				}
			}
		
		
		// Parenting the heart under the last chosen valve puts it inside that branch's subtree,
		// where Nano.CheckAnswer finds it by the name "heart".
		GameObject newHeart = (GameObject)Instantiate(heartPrefab);
		newHeart.name = "heart";
		newHeart.transform.parent = lastPiece.transform;
		
		if(lastPiece.transform.name.Contains("splitter")) {
			if(Random.Range(0,2) == 0) {
				Transform leftEntry = lastPiece.transform.FindChild("door1");
				newHeart.transform.rotation = leftEntry.rotation;
				newHeart.transform.position = leftEntry.position + 20*leftEntry.transform.forward;
				newHeart.transform.FindChild("entryPoint").position = leftEntry.position;
				newHeart.transform.FindChild("entryPoint").rotation = leftEntry.rotation;
			}
			else {
				Transform rightEntry = lastPiece.transform.FindChild("door2");
				newHeart.transform.rotation = rightEntry.rotation;
				newHeart.transform.position = rightEntry.position + 20*rightEntry.transform.forward;
				newHeart.transform.FindChild("entryPoint").position = rightEntry.position;
				newHeart.transform.FindChild("entryPoint").rotation = rightEntry.rotation;
			}
		}
		else {
			PipeSegment loc = (PipeSegment)lastPiece.GetComponent("PipeSegment");
			newHeart.transform.rotation = lastPiece.transform.rotation;
			newHeart.transform.position = loc.tubeRoot.position + 180 * lastPiece.transform.forward;
		}
		
		// Camera height scales with the heart's world z; a heart at z = 1000 puts the camera at
		// (0, 700, 0).
		overheadCamera.transform.position = new Vector3(0, newHeart.transform.position.z * 0.7f, 0);
		main.levelLoaded = true;
	}
	
	
	/// <summary>
	/// Destroys every object carrying one of the six level tags. Unity defers the actual
	/// destruction to the end of the frame, so the objects still exist right after this returns.
	/// </summary>
	public void ClearLevel() {
		GameObject[] valves = GameObject.FindGameObjectsWithTag("valve");
		GameObject[] hearts = GameObject.FindGameObjectsWithTag("heart");
		GameObject[] clumps = GameObject.FindGameObjectsWithTag("clump");
		GameObject[] splitters = GameObject.FindGameObjectsWithTag("splitter");
		GameObject[] redCells = GameObject.FindGameObjectsWithTag("redcell");
		GameObject[] whiteCells = GameObject.FindGameObjectsWithTag("whitecell");
		
		if(valves != null) {
			foreach(GameObject go in valves) {
				Destroy(go);
			}
		}
		
		if(hearts != null) {
			foreach(GameObject go in hearts) {
				Destroy(go);
			}
		}
		
		if(clumps != null) {
			foreach(GameObject go in clumps) {
				Destroy(go);
			}
		}
		
		if(splitters != null) {
			foreach(GameObject go in splitters) {
				Destroy(go);
			}
		}
		
		if(redCells != null) {
			foreach(GameObject go in redCells) {
				Destroy(go);
			}
		}
		
		if(whiteCells != null) {
			foreach(GameObject go in whiteCells) {
				Destroy(go);
			}
		}
	}
	
	/// <summary>
	/// Adds 0, 1 or 2 clumps, each of type A or B with equal chance. Each sits 60 to 199 units
	/// ahead of the valve along its forward axis and is spun 0 to 359 degrees around world z.
	/// Clumps are not parented to the valve, so destroying the valve leaves them in place.
	/// </summary>
	private void AddClumpToValve(GameObject valve) {
		// start with 0 - 2 clumps
		int nbrClumps = Random.Range(0,3);
		
		for(int j=0; j < nbrClumps; j++) {
			// choose randomly which type of clump
			UnityEngine.Object clump;
			if (Random.Range(0,2) == 0) {
				clump = clumpAprefab;
			}
			else {
				clump = clumpBprefab;
			}
			
			// select a random place for the clump
			GameObject ourClump = (GameObject)Instantiate(clump, valve.transform.position, valve.transform.rotation);
			ourClump.transform.position = valve.transform.position + Random.Range(60,200)*valve.transform.forward;
			
			// randomize its rotation
			int angle = Random.Range(0,360);
			ourClump.transform.Rotate(new Vector3(0,0,angle), Space.World);
		}
	}

	/// <summary>
	/// White and red cells are each spawned independently with a 3 in 4 chance, since
	/// Random.Range(0,4) gives 0 to 3 and three of those are below 3. That means 1 or 2 white cells
	/// scaled 4 to 7, and 10 to 29 red cells.
	/// </summary>
	private void AddCellsToValve(GameObject valve) {

		// add red or white cells
		if(Random.Range(0, 4) < 3) {
			int nbrCells = Random.Range(1,3);
			for(int j=0; j<nbrCells; j++) {
				GameObject newWhiteCell = (GameObject)Instantiate(whiteCellPrefab, valve.transform.position, valve.transform.rotation);
				// choose random size
				int sf = Random.Range(4,8);
				newWhiteCell.transform.localScale = new Vector3(sf,sf,sf);
				// choose random rotation
				int angleZ = Random.Range(0,360);
				int angleX = Random.Range(0,360);
				int angleY = Random.Range(0,360);
				// Velocity is set before the cell is moved and turned, so it stays 20 units per
				// second along the valve's forward axis.
				newWhiteCell.rigidbody.velocity = 20*valve.transform.forward;
				// choose random position
				float xOff = Random.Range(-5,5);
				float yOff = Random.Range(-5,5);
				float zOff = Random.Range(100,200);
				// Translate uses the cell's own axes, which still match the valve's rotation at
				// this point. The offset is therefore 100 to 199 units ahead of the valve and -5
				// to 4 sideways, and the random world rotation comes only afterwards.
				newWhiteCell.transform.Translate(new Vector3(xOff, yOff, zOff));
				newWhiteCell.transform.Rotate(angleX, angleY, angleZ, Space.World);
			}
		}
		if(Random.Range(0, 4) < 3) {
						Debug.Log("making red ");
						int nbrCells = Random.Range(10,30);
						for(int j=0; j<nbrCells; j++) {
							GameObject newRedCell = (GameObject)Instantiate(redCellPrefab, valve.transform.position, valve.transform.rotation);
							// choose random size
							int sf = Random.Range(1,2);
							newRedCell.transform.localScale = new Vector3(sf,sf,sf);
							// choose random rotation
							int angleZ = Random.Range(0,360);
							int angleX = Random.Range(0,360);
							int angleY = Random.Range(0,360);
							newRedCell.rigidbody.velocity = 20*valve.transform.forward;
							// choose random position
							float xOff = Random.Range(-5,5);
							float yOff = Random.Range(-5,5);
							float zOff = Random.Range(100,200);
							newRedCell.transform.Translate(new Vector3(xOff, yOff, zOff));
							newRedCell.transform.Rotate(angleX, angleY, angleZ, Space.World);
						}
					}
	}
}
