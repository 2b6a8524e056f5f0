using UnityEngine;

public class TestMoveTop : MonoBehaviour 
{
    TestSpawnPipes spawner;
    string debugText;
    public PipeSegment currentPipe;

	// Use this for initialization
	void Start () 
    {
        // Start runs after the spawner's Start only if script order makes it so; pipes[0] must
        // already exist here.
        spawner = GameObject.Find("GameObject").GetComponent("TestSpawnPipes") as TestSpawnPipes;
        currentPipe = spawner.pipes[0];
	}
	
	// Update is called once per frame
	void Update () 
    {
        debugText = string.Empty;
        // Each held key moves one unit per frame, so speed depends on frame rate.
        float posX = Camera.mainCamera.transform.position.x;
        if(Input.GetKey("a"))
            posX--;
        if (Input.GetKey("d"))
            posX++;

        Camera.mainCamera.transform.position = new Vector3(posX, Camera.mainCamera.transform.position.y, Camera.mainCamera.transform.position.z);
        
        float tubeEnd = currentPipe.tubeEnd.position.x;
        debugText = "posX: " + posX + "\ntubeEnd: " + tubeEnd;
        // Fires when the camera has passed the current piece's end: one piece is added ahead and
        // the current piece advances by one.
        if (posX > tubeEnd)
        {
            PipeSegment lastPipe = spawner.pipes[spawner.pipes.Count - 1];
            spawner.SpawnNewTube(lastPipe);
            
            // Advances to the piece after the current one, not to the newly spawned last piece.
            int currentIndex = spawner.pipes.IndexOf(currentPipe) + 1;
            currentPipe = spawner.pipes[currentIndex];
            Debug.Log("NEW PIPE: " + currentPipe.tubeEnd.position.x);
        }
	}

    void OnGUI()
    {
    }
}
