/*
 * Keeps the 16 SpriteRenderers of a character rig, found by child path in Awake, and sets their
 * sprites from numeric ids. Slots 0–7 hold body parts and slots 8–15 hold equipment overlays. The
 * update methods fetch sprites from ItemManager using the ids in this object's CharacterStats.
 * StatsToSprites does the same from another stats object. PasteAllSprites copies another rig's
 * sprites slot by slot without any lookup.
 */
using UnityEngine;

public class CharacterSprites : MonoBehaviour {

	private CharacterStats cStats;
	private Transform tr;
	/// <summary>
	/// Slot layout: 0 torso, 1 head, 2/3 left upper and lower arm, 4/5 right upper and lower arm, 6
	/// legs, 7 feet, 8 armor, 9 helmet, 10/11 left and right hand, 12 shield, 13 weapon, 14 pants,
	/// 15 shoes.
	/// </summary>
	private SpriteRenderer[] sr = new SpriteRenderer[16];

	// Use this for initialization
	void Awake () {
		// The CharacterStats on the same GameObject supplies the ids that UpdateAllSprites,
		// UpdateBodySprites and GetBrokenShieldSprite read.
		cStats = GetComponent<CharacterStats>();
		tr = GetComponent<Transform>();

		//full body parts
		sr[0] = tr.Find("Torso").GetComponent<SpriteRenderer>();
		sr[1] = tr.Find("Torso/Head").GetComponent<SpriteRenderer>();
		sr[2] = tr.Find("Torso/UpperArmLeft").GetComponent<SpriteRenderer>();
		sr[3] = tr.Find("Torso/UpperArmLeft/LowerArmLeft").GetComponent<SpriteRenderer>();
		sr[4] = tr.Find("Torso/UpperArmRight").GetComponent<SpriteRenderer>();
		sr[5] = tr.Find("Torso/UpperArmRight/LowerArmRight").GetComponent<SpriteRenderer>();
		sr[6] = tr.Find("Legs").GetComponent<SpriteRenderer>();
		sr[7] = tr.Find("Legs/Feet").GetComponent<SpriteRenderer>();

		//partial body parts
		sr[8] = tr.Find("Torso/Armor").GetComponent<SpriteRenderer>();
		sr[9] = tr.Find("Torso/Head/Helmet").GetComponent<SpriteRenderer>();
		sr[10] = tr.Find("Torso/UpperArmLeft/LowerArmLeft/HandLeft").GetComponent<SpriteRenderer>();
		sr[11] = tr.Find("Torso/UpperArmRight/LowerArmRight/HandRight").GetComponent<SpriteRenderer>();
		sr[12] = tr.Find("Torso/UpperArmLeft/LowerArmLeft/HandLeft/Shield").GetComponent<SpriteRenderer>();
		sr[13] = tr.Find("Torso/UpperArmRight/LowerArmRight/HandRight/Weapon").GetComponent<SpriteRenderer>();
		sr[14] = tr.Find("Legs/Pants").GetComponent<SpriteRenderer>();
		sr[15] = tr.Find("Legs/Feet/Shoes").GetComponent<SpriteRenderer>();
	}

	/// <summary>
	/// i must be 0..15; see the slot layout on the array.
	/// </summary>
	public Sprite GetCharacterSprite(int i) {
		return sr[i].sprite;
	}

	/// <summary>
	/// Uses the shield index currently in cStats, so it shows the broken version of whichever
	/// shield is equipped.
	/// </summary>
	public Sprite GetBrokenShieldSprite() {
		return ItemManager.instance.shield[cStats.shield].broken;
	}

	public void SetCharacterSprite(int i, Sprite s) {
		sr[i].sprite = s;
	}

	/// <summary>
	/// Body lookups pass race, part category 0..5 and variant id; both arms reuse the upperArm and
	/// lowerArm ids, so slots 2/4 and 3/5 match. Equipment lookups pass category 0 armor, 1 helmet,
	/// 2 gloves, 3 shield, 4 weapon, 5 pants or 6 shoes plus the item index, and both hands take
	/// the gloves sprite.
	/// </summary>
	public void UpdateAllSprites() {
		//re-assigns all body and equipment sprites based on IDs in cStats
		SetCharacterSprite(0, ItemManager.instance.GetBodyPartSprite(
			cStats.race, 0, cStats.torso));
		SetCharacterSprite(1, ItemManager.instance.GetBodyPartSprite(
			cStats.race, 1, cStats.head));
		SetCharacterSprite(2, ItemManager.instance.GetBodyPartSprite(
			cStats.race, 2, cStats.upperArm));
		SetCharacterSprite(3, ItemManager.instance.GetBodyPartSprite(
			cStats.race, 3, cStats.lowerArm));
		SetCharacterSprite(4, ItemManager.instance.GetBodyPartSprite(
			cStats.race, 2, cStats.upperArm));
		SetCharacterSprite(5, ItemManager.instance.GetBodyPartSprite(
			cStats.race, 3, cStats.lowerArm));
		SetCharacterSprite(6, ItemManager.instance.GetBodyPartSprite(
			cStats.race, 4, cStats.legs));
		SetCharacterSprite(7, ItemManager.instance.GetBodyPartSprite(
			cStats.race, 5, cStats.feet));
		SetCharacterSprite(8, ItemManager.instance.GetEquipmentSprite(
			0, cStats.armor));
		SetCharacterSprite(9, ItemManager.instance.GetEquipmentSprite(
			1, cStats.helmet));
		SetCharacterSprite(10, ItemManager.instance.GetEquipmentSprite(
			2, cStats.gloves));
		SetCharacterSprite(11, ItemManager.instance.GetEquipmentSprite(
			2, cStats.gloves));
		SetCharacterSprite(12, ItemManager.instance.GetEquipmentSprite(
			3, cStats.shield));
		SetCharacterSprite(13, ItemManager.instance.GetEquipmentSprite(
			4, cStats.weapon));
		SetCharacterSprite(14, ItemManager.instance.GetEquipmentSprite(
			5, cStats.pants));
		SetCharacterSprite(15, ItemManager.instance.GetEquipmentSprite(
			6, cStats.shoes));
	}

	/// <summary>
	/// Sets only slots 0–7 and leaves the equipment slots as they are, for use after only the race
	/// or body part ids change.
	/// </summary>
	public void UpdateBodySprites() {
		//re-assigns only the body sprites based on IDs in cStats
		SetCharacterSprite(0, ItemManager.instance.GetBodyPartSprite(
			cStats.race, 0, cStats.torso));
		SetCharacterSprite(1, ItemManager.instance.GetBodyPartSprite(
			cStats.race, 1, cStats.head));
		SetCharacterSprite(2, ItemManager.instance.GetBodyPartSprite(
			cStats.race, 2, cStats.upperArm));
		SetCharacterSprite(3, ItemManager.instance.GetBodyPartSprite(
			cStats.race, 3, cStats.lowerArm));
		SetCharacterSprite(4, ItemManager.instance.GetBodyPartSprite(
			cStats.race, 2, cStats.upperArm));
		SetCharacterSprite(5, ItemManager.instance.GetBodyPartSprite(
			cStats.race, 3, cStats.lowerArm));
		SetCharacterSprite(6, ItemManager.instance.GetBodyPartSprite(
			cStats.race, 4, cStats.legs));
		SetCharacterSprite(7, ItemManager.instance.GetBodyPartSprite(
			cStats.race, 5, cStats.feet));
	}

	/// <summary>
	/// Copies by slot index; the source must have run its Awake, or its renderers are null and the
	/// loop throws.
	/// </summary>
	public void PasteAllSprites(CharacterSprites _copy) {
		for (int i = 0; i < sr.Length; i++) {
			sr[i].sprite = _copy.sr[i].sprite;
		}
	}

	/// <summary>
	/// Same slot mapping as UpdateAllSprites, but reads the given stats; this object's own cStats
	/// is left unchanged.
	/// </summary>
	public void StatsToSprites(CharacterStats _stats) {
		//re-assigns given cStats object's IDs to this cSprites object's sprites
		SetCharacterSprite(0, ItemManager.instance.GetBodyPartSprite(
			_stats.race, 0, _stats.torso));
		SetCharacterSprite(1, ItemManager.instance.GetBodyPartSprite(
			_stats.race, 1, _stats.head));
		SetCharacterSprite(2, ItemManager.instance.GetBodyPartSprite(
			_stats.race, 2, _stats.upperArm));
		SetCharacterSprite(3, ItemManager.instance.GetBodyPartSprite(
			_stats.race, 3, _stats.lowerArm));
		SetCharacterSprite(4, ItemManager.instance.GetBodyPartSprite(
			_stats.race, 2, _stats.upperArm));
		SetCharacterSprite(5, ItemManager.instance.GetBodyPartSprite(
			_stats.race, 3, _stats.lowerArm));
		SetCharacterSprite(6, ItemManager.instance.GetBodyPartSprite(
			_stats.race, 4, _stats.legs));
		SetCharacterSprite(7, ItemManager.instance.GetBodyPartSprite(
			_stats.race, 5, _stats.feet));
		SetCharacterSprite(8, ItemManager.instance.GetEquipmentSprite(
			0, _stats.armor));
		SetCharacterSprite(9, ItemManager.instance.GetEquipmentSprite(
			1, _stats.helmet));
		SetCharacterSprite(10, ItemManager.instance.GetEquipmentSprite(
			2, _stats.gloves));
		SetCharacterSprite(11, ItemManager.instance.GetEquipmentSprite(
			2, _stats.gloves));
		SetCharacterSprite(12, ItemManager.instance.GetEquipmentSprite(
			3, _stats.shield));
		SetCharacterSprite(13, ItemManager.instance.GetEquipmentSprite(
			4, _stats.weapon));
		SetCharacterSprite(14, ItemManager.instance.GetEquipmentSprite(
			5, _stats.pants));
		SetCharacterSprite(15, ItemManager.instance.GetEquipmentSprite(
			6, _stats.shoes));
	}
}
