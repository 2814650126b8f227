/*
 * Each frame, the rope grows by 0.5 along its local z and is recentred ahead of Cowboy by half the
 * current world z-length of RopeRenderer.
 */
using UnityEngine;

public class RopeSizeIncrease : MonoBehaviour {

	public GameObject Cowboy;
	public GameObject Rope;
	Renderer renderer;
	public GameObject RopeRenderer;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Fetched every frame; RopeRenderer must have a Renderer.
		renderer = RopeRenderer.gameObject.GetComponent<Renderer>();
		// World-space extent along z. For example, bounds from z = 2 to z = 8 give 6, and the
		// rope's centre goes 3 units ahead.
		var height = renderer.bounds.max.z-renderer.bounds.min.z;
		// The growth is per frame, not per second: at 60 frames per second the scale gains 30 each
		// second.
		Rope.transform.localScale = new Vector3 (Rope.transform.localScale.x, Rope.transform.localScale.y, Rope.transform.localScale.z + 0.5f);
		Rope.transform.position = new Vector3 (Cowboy.transform.position.x, Cowboy.transform.position.y, Cowboy.transform.position.z +height/2);
	}
}
