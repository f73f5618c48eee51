/*
 * Shows up to three achievement rows on a results panel. Awake finds each child
 * "Achievement0".."Achievement2" with its title, fame and coin texts and icon renderers, and hides
 * them. ShowAchievement maps an achievement id to a row and activates it. It sets the row's icon
 * from the serialized aSprite array and enlarges that row while resetting the one above. It colors
 * the row white or gray according to BattleMaster.CheckAchievement and writes the title. The
 * reward helpers return random or fixed fame and gold amounts.
 */
using UnityEngine;

public class CareerAchievements : MonoBehaviour {

	private BattleMaster battleMaster;

	/// <summary>
	/// Parallel arrays indexed by row 0..2, filled together in Awake.
	/// </summary>
	private GameObject[] aGo = new GameObject[3];
	private TextMesh[] aName = new TextMesh[3];
	private TextMesh[] aFame = new TextMesh[3];
	private TextMesh[] aGold = new TextMesh[3];
	private SpriteRenderer[] aIcon = new SpriteRenderer[3];
	private SpriteRenderer[] aFameIcon = new SpriteRenderer[3];
	private SpriteRenderer[] aGoldIcon = new SpriteRenderer[3];

	/// <summary>
	/// Indexed by achievement id, so ids 0..8 have a sprite.
	/// </summary>
	[SerializeField] private Sprite[] aSprite = new Sprite[9];

	// Use this for initialization
	void Awake () {
		battleMaster = GameObject.Find ("BattleMaster").GetComponent<BattleMaster>();
		//add all of the references
		for (int i = 0; i < aGo.Length; i++) {
			// Find takes a path relative to this transform; if a child is missing it returns null
			// and the chained access throws.
			aGo[i] = transform.Find ("Achievement" + i).gameObject;
			aName[i] = transform.Find ("Achievement" + i + "/Title").GetComponent<TextMesh>();
			aFame[i] = transform.Find ("Achievement" + i + "/UIFame/FameText").GetComponent<TextMesh>();
			aGold[i] = transform.Find ("Achievement" + i + "/UICoin/CoinText").GetComponent<TextMesh>();
			aIcon[i] = transform.Find ("Achievement" + i + "/AchievementIcon").GetComponent<SpriteRenderer>();
			aFameIcon[i] = transform.Find ("Achievement" + i + "/UIFame").GetComponent<SpriteRenderer>();
			aGoldIcon[i] = transform.Find ("Achievement" + i + "/UICoin").GetComponent<SpriteRenderer>();
			aGo[i].SetActive(false);
		}
	}

	public void ShowAchievement(int _achievement) {
		//set achievement row (each is x hard-coded dependent)
		int _row = ListItemRow(_achievement);

		//turn on achievement display
		aGo[_row].SetActive(true);

		//get according sprite icon
		aIcon[_row].sprite = aSprite[_achievement];

		//rescale to highlight the current row
		if (_row == 0) {
			// The highlight logic assumes rows are shown in order 0, 1, 2: showing row 1 resets
			// row 0 to scale 1, and showing row 2 resets row 1.
			aGo[0].transform.localScale = Vector3.one * 1.02f;
		} else if (_row == 1) {
			aGo[0].transform.localScale = Vector3.one;
			aGo[1].transform.localScale = Vector3.one * 1.02f;
		} else if (_row == 2) {
			aGo[1].transform.localScale = Vector3.one;
			aGo[2].transform.localScale = Vector3.one * 1.02f;
		}

		//check if achievement has already been completed in BattleMaster...
		if (battleMaster.CheckAchievement(_achievement) || _achievement == 0) {
			//toggle coloring behaviours for lit up display
			aName[_row].color = Color.white;
			aFame[_row].color = Color.white;
			aGold[_row].color = Color.white;
			aIcon[_row].color = Color.white;
			aFameIcon[_row].color = Color.white;
			aGoldIcon[_row].color = Color.white;

		} else {
			//toggle coloring behaviours for unlit up display
			aName[_row].color = Color.gray;
			aFame[_row].color = Color.gray;
			aGold[_row].color = Color.gray;
			aIcon[_row].color = Color.gray;
			aFameIcon[_row].color = Color.gray;
			aGoldIcon[_row].color = Color.gray;
		}

		//set achievement messages
		if (_achievement == 0) {
			if (battleMaster.CheckAchievement(_achievement)) {
				aName[_row].text = "VICTORY";
			} else {
				aName[_row].text = "DEFEAT";
			}
		} else if (_achievement == 1) { //first blood
			aName[_row].text = "FIRST BLOOD";
			if (battleMaster.CheckAchievement(_achievement)) {
			}
		} else if (_achievement == 2) { //brutal finish
			aName[_row].text = "BRUTAL FINISH";
			if (battleMaster.CheckAchievement(_achievement)) {
			}
		} else if (_achievement == 3) { //critical hit
			aName[_row].text = "CRITICAL HITS x";
			if (battleMaster.CheckAchievement(_achievement)) {

			} else {
				// An unearned counter title gets "0", giving "CRITICAL HITS x0".
				aName[_row].text += "0";
			}
		} else if (_achievement == 4) { //active block
			aName[_row].text = "ACTIVE BLOCKS x";
			if (battleMaster.CheckAchievement(_achievement)) {
				
			} else {
				aName[_row].text += "0";
			}
		} else if (_achievement == 5) { //five kills
			// Ids 5 to 8 get a generic title such as "ACHIEVEMENT 5".
			aName[_row].text = "ACHIEVEMENT " + _achievement;
			if (battleMaster.CheckAchievement(_achievement)) {
			}
		} else if (_achievement == 6) { //no armor
			aName[_row].text = "ACHIEVEMENT " + _achievement;
			if (battleMaster.CheckAchievement(_achievement)) {
			}
		} else if (_achievement == 7) { //10 kills
			aName[_row].text = "ACHIEVEMENT " + _achievement;
			if (battleMaster.CheckAchievement(_achievement)) {
			}
		} else if (_achievement == 8) { //15 kills
			aName[_row].text = "ACHIEVEMENT " + _achievement;
			if (battleMaster.CheckAchievement(_achievement)) {
			}
		}
	}

	/// <summary>
	/// Only deactivates the rows; their scale and colors stay as last set.
	/// </summary>
	public void HideAchievements() {
		for (int i = 0; i < aGo.Length; i++) {
			aGo[i].SetActive(false);
		}
	}

	public int GetFameReward(int _reward) {
		// The integer upper bound is exclusive, so the result is 5..25 inclusive.
		return Random.Range(5, (5 + 21));
	}

	public int GetTotalFameReward() {
		return 25;
	}

	public int GetGoldReward(int _reward) {
		return Random.Range(5, (5 + 21));
	}

	public int GetTotalGoldReward() {
		return 25;
	}

	/// <summary>
	/// Works like id mod 3 for 0..8: ids 0, 3 and 6 go to row 0, ids 1, 4 and 7 to row 1, and any
	/// other value, such as 8 or 12, to row 2.
	/// </summary>
	public int ListItemRow(int _achievement) {
		//assign x row of enum element
		if (_achievement == 0 || _achievement == 3 || _achievement == 6) {
			return 0;
		} else if (_achievement == 1 || _achievement == 4 || _achievement == 7) {
			return 1;
		} else {
			return 2;
		}
	}
}
