/*
 * Pools nine blood-stain sprites under the arena and places or thickens one each time SpawnBlood
 * is called. A hit within half a unit of a placed stain deepens that stain instead; when all nine
 * are in use, slots are reused round-robin after the last one placed.
 */
using UnityEngine;

public class ArenaMaster : MonoBehaviour {
	private Transform tr;
	[SerializeField]
	private Sprite[] bloodStainSprite;
	
	/// <summary>
	/// These parallel arrays are indexed by slot, and Awake fills them from the children
	/// BloodStains/BloodStain0 to BloodStain8.
	/// </summary>
	private GameObject[] bloodStain = new GameObject[9];
	private Transform[] bloodStainTr = new Transform[9];
	private SpriteRenderer[] bloodStainSr = new SpriteRenderer[9];
	private bool[] bloodStainSpawned = new bool[9];
	private int[] bloodStainVariation = new int[9];
	private int[] bloodStainLevel = new int[9];
	private int lastSpawnedBlood;
	private Vector3 bloodStainPos = new Vector3(0f, 0.01f, 0f);
	private Color bloodStainColor = new Color(1f, 1f, 1f, 0.7f);

	// Use this for initialization
	void Awake () {
		tr = GetComponent<Transform>();
		for (int i = 0; i < bloodStain.Length; i++) {
			bloodStain[i] = tr.Find("BloodStains/BloodStain" + i).gameObject;
			bloodStainTr[i] = bloodStain[i].GetComponent<Transform>();
			bloodStainSr[i] = bloodStain[i].GetComponent<SpriteRenderer>();
			// Slots cycle through variations 0, 1, 2, and each variation has three levels, so the
			// sprite array needs nine entries at index variation*3 + level.
			if (i == 0 || i == 3 || i == 6) {
				bloodStainVariation[i] = 0;
			}
			else if (i == 1 || i == 4 || i == 7){
				bloodStainVariation[i] = 1;
			}
			else {
				bloodStainVariation[i] = 2;
			}
			bloodStainSr[i].color = bloodStainColor;
			bloodStain[i].SetActive(false);
		}
	}
	
	public void SpawnBlood(float _xPos, int _dir) {
		for (int i = 0; i < bloodStain.Length; i++) {
			if (bloodStainSpawned[i]) {
				// Stains sit 0.3 units opposite _dir from the hit: with _xPos 2 and _dir 1 the
				// spot is 1.7, so any stain between 1.2 and 2.2 is deepened.
				if (Mathf.Abs(_xPos + (-0.3f * _dir) - bloodStainTr[i].position.x) < 0.5f) {
					IncreaseBloodDensity(i);
					return;
				}
			}
		}
		for (int i = 0; i < bloodStain.Length; i++) {
			if (!bloodStainSpawned[i]) {
				bloodStainSpawned[i] = true;
				bloodStainLevel[i] = 0;
				bloodStain[i].SetActive(true);
				int imageCode = bloodStainVariation[i] * 3 + bloodStainLevel[i];
				bloodStainSr[i].sprite = bloodStainSprite[imageCode];
				bloodStainPos.x = _xPos + (-0.3f * _dir);
				bloodStainPos.z = Random.Range(-0.3f, 0.3f);
				bloodStainTr[i].position = bloodStainPos;
				lastSpawnedBlood = i;
				return;
			}
		}
		// Every slot is taken, so the slot after the last one placed is reset to its lightest
		// sprite and moved.
		lastSpawnedBlood++;
		if (lastSpawnedBlood >= bloodStain.Length) {
			lastSpawnedBlood = 0;
		}
		bloodStainLevel[lastSpawnedBlood] = 0;
		bloodStainSr[lastSpawnedBlood].sprite = bloodStainSprite[bloodStainVariation[lastSpawnedBlood]*3];
		bloodStainColor.a = 0.7f;
		bloodStainSr[lastSpawnedBlood].color = bloodStainColor;
		bloodStainPos.x = _xPos + (-0.3f * _dir);
		bloodStainPos.z = Random.Range(-0.3f, 0.3f);
		bloodStainTr[lastSpawnedBlood].position = bloodStainPos;
	}
	
	/// <summary>
	/// Levels 0 to 2 pick heavier sprites, and levels 3 to 5 keep the heaviest sprite and raise
	/// alpha to 0.8, 0.9, then 1.0. At level 5 nothing changes.
	/// </summary>
	void IncreaseBloodDensity(int _blood) {
		if (bloodStainLevel[_blood] < 2) {
			bloodStainLevel[_blood]++;
			int imageCode = bloodStainVariation[_blood] * 3 + bloodStainLevel[_blood];
			bloodStainSr[_blood].sprite = bloodStainSprite[imageCode];
		}
		else if (bloodStainLevel[_blood] < 5) {
			bloodStainLevel[_blood]++;
			bloodStainColor.a = 0.7f + (bloodStainLevel[_blood] * 0.1f - 0.2f);
			bloodStainSr[_blood].color = bloodStainColor;
		}
	}
}
