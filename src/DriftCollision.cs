/*
 * Sets the scene's DriftManager score to zero whenever this object hits a collider tagged
 * cornerTag.
 */
using UnityEngine;

public class DriftCollision : MonoBehaviour {

	private DriftManager manager;
	public string cornerTag = "Wall";
	// Use this for initialization
	void Start () {
		manager = FindObjectOfType<DriftManager>();
	}
	
	void OnCollisionEnter(Collision col) {
		if(col.collider.CompareTag(cornerTag)){
			manager.driftScore = 0;
		}
		
	}
}
