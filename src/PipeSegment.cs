/*
 * Locates the pipe's Root and End bones so the next piece can be placed, and shows End's x while
 * the mouse is held on the pipe.
 */
using UnityEngine;

public class PipeSegment : MonoBehaviour {
	public Transform tubeRoot;
	public Transform tubeEnd;
	
	string debugText;
	
	/// <summary>
	/// Runs in Awake, which Unity calls during Instantiate, so the bones are set before MazeGen
	/// reads them.
	/// </summary>
	void Awake() {
		debugText = "";
		
		tubeRoot = SearchHierarchyForBone(gameObject.transform, "Root");
		
		tubeEnd = SearchHierarchyForBone(gameObject.transform, "End");
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Searches depth first: current, then each child's subtree in order. The first match wins, and
	/// null is returned if none matches.
	/// </summary>
	public Transform SearchHierarchyForBone(Transform current, string name) {
		if(current.name == name)
		{
    		return current;
		}

		for(int i=0; i < current.GetChildCount(); ++i)
		{
    		Transform found = SearchHierarchyForBone(current.GetChild(i), name);

    		if(found != null)
				return found;
		}
		return null;
	}
	
	void OnMouseDown() {
		debugText = "tubeEnd: " + tubeEnd.position.x;
	}
	
	void OnMouseUp() {
		debugText = string.Empty;
	}
	
	void OnGUI() {
		if(debugText != string.Empty) {
			GUI.Box(new Rect(10,70,400,30), debugText);
		}
	}
}
