/*
 * Rolls one random equipment offer for a career upgrade and copies that item's display data into
 * public fields. RandomUpgrade picks a slot index from 0 to 6 and asks the ItemManager singleton
 * for an item index in that slot. It then reads the name, price, sprite and one stat from the
 * matching ItemManager list, and sets a fixed slot label.
 */
using UnityEngine;

public class CareerUpgrade : MonoBehaviour {

    public string name;
    public string typeName;  
    /// <summary>
    /// Slot index set by RandomUpgrade: 0 torso, 1 head, 2 hands, 3 shield, 4 weapon, 5 legs, 6
    /// feet. It selects which ItemManager list the item index is read from.
    /// </summary>
    public int type; 
    public int item;
    public int price;
    /// <summary>
    /// The one stat copied for the item: armor for worn slots, health for shields and melee for
    /// weapons.
    /// </summary>
    public int value;
    public Sprite sprite;
    
    void Awake() {

    }

    public void RandomUpgrade() {

        // Integer Random.Range excludes its upper bound, so type is 0 through 6 and exactly one of
        // the seven branches below runs.
        type = Random.Range(0,7);

        // Gets a random item from the list
        item = ItemManager.instance.GetRandomEquipment(type);

        // If the random item is the first one, take the next item instead
        if (item == 0) {
            // Index 0 is never offered, so a roll of 0 becomes 1; the list for the chosen slot
            // therefore needs at least two entries.
            item++;
        }

        // Get the data of the item
        if (type == 0) {
            name = ItemManager.instance.armor[item].name;
            typeName = "Torso";
            value = ItemManager.instance.armor[item].armor;
            price = ItemManager.instance.armor[item].price;
            sprite = ItemManager.instance.armor[item].sprite;

        } else if (type == 1) {
            name = ItemManager.instance.helmet[item].name;
            typeName = "Head";
            value = ItemManager.instance.helmet[item].armor;
            price = ItemManager.instance.helmet[item].price;
            sprite = ItemManager.instance.helmet[item].sprite;

        } else if (type == 2) {
            name = ItemManager.instance.gloves[item].name;
            typeName = "Hands";
            value = ItemManager.instance.gloves[item].armor;
            price = ItemManager.instance.gloves[item].price;
            sprite = ItemManager.instance.gloves[item].sprite;

        } else if (type == 3) {
            name = ItemManager.instance.shield[item].name;
            typeName = "Shield";
            value = ItemManager.instance.shield[item].health;
            price = ItemManager.instance.shield[item].price;
            sprite = ItemManager.instance.shield[item].sprite;

        } else if (type == 4) {
            name = ItemManager.instance.weapon[item].name;
            typeName = "Weapon";
            value = ItemManager.instance.weapon[item].melee;
            price = ItemManager.instance.weapon[item].price;
            sprite = ItemManager.instance.weapon[item].sprite;

        } else if (type == 5) {
            name = ItemManager.instance.pants[item].name;
            typeName = "Legs";
            value = ItemManager.instance.pants[item].armor;
            price = ItemManager.instance.pants[item].price;
            sprite = ItemManager.instance.pants[item].sprite;

        } else if (type == 6) {
            name = ItemManager.instance.shoes[item].name;
            typeName = "Feet";
            value = ItemManager.instance.shoes[item].armor;
            price = ItemManager.instance.shoes[item].price;
            sprite = ItemManager.instance.shoes[item].sprite;

        }
    }

}
