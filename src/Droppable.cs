/*
 * Plays the serialized soundType landing sound when this object collides in 2D, at most once per
 * second.
 */
using UnityEngine;

public class Droppable : MonoBehaviour {

	[SerializeField] int soundType;

	private float lastPlayed;

	// Use this for initialization
	void Start () {
		lastPlayed = 0;
	}

	void OnCollisionEnter2D(Collision2D collision) {
		if (Time.time - lastPlayed > 1f) {
			SoundManager.instance.LandOnGround(soundType);
			lastPlayed = Time.time;
		}
		
	}
}
