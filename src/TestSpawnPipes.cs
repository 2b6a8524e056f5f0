/*
 * Builds a chain of pipe segments from the tube prefab. Start places the first copy at x = -20,
 * then SpawnNewTube places each new copy at the previous segment's tubeEnd position and rotation
 * and appends it to pipes.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestSpawnPipes : MonoBehaviour 
{
    public PipeSegment tube;
    public List<PipeSegment> pipes; 
    public int pipesAhead;

	// Use this for initialization
	void Start () 
    {
        pipes = new List<PipeSegment>();
        pipes.Add(Instantiate(tube, new Vector3(-20,0,0) ,Quaternion.identity) as PipeSegment);

        // With pipesAhead = 4 the loop runs for i = 1..3, giving four segments; a value of 0 or 1
        // leaves only the first.
        for (int i = 1; i < pipesAhead; i++)
        {
            SpawnNewTube(pipes[i - 1]);
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    public PipeSegment SpawnNewTube(PipeSegment previousTube)
    {
        Transform previousTubeEnd = previousTube.tubeEnd;
        PipeSegment tubePart = Instantiate(tube, previousTubeEnd.position, previousTubeEnd.rotation) as PipeSegment;
        pipes.Add(tubePart);
        return tubePart;
    }
}
