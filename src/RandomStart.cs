/*
 * Starts this object's animation at a random time and speed.
 */
using UnityEngine;

public class RandomStart : MonoBehaviour
{
	void Start ()
    {
        // A state hash of 0 targets the current state on layer 0, and the normalized time is
        // random between 0 and 1.
        GetComponent<Animator>().Play(0, 0, Random.Range(0f, 1f));
        GetComponent<Animator>().speed = Random.Range(0.25f, 1f);
	}
}
