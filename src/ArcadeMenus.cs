using UnityEngine;

/// <summary>
/// Contains no behaviour.
/// </summary>
public class ArcadeMenus : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
