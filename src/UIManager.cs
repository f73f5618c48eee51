/// <summary>
/// Names for the menu indices that QuickFightMenus uses as plain ints.
/// </summary>
public class UIManager {

	public enum Dir { Up = 0, Right = 1, Down = 2, Left = 3 }

	public enum Menu { Main = -1, Start = 0, Settings = 1, Customize = 2 }

	public enum BtnSel { P2 = 0, P1 = 1, P2Control = 2, P1Control = 3, Back = 4, GameSettings = 5, Confirm = 6 }

	public enum CmcBtnSel { Character = 0, Boots = 7, Confirm = 8, Randomize = 9 }

	public enum Cmc { Character = 0, Helmet = 1, Armor = 2, Weapon = 3, Shield = 4, Gloves = 5, Pants = 6, Boots = 7 }

	public enum PlSel { None = 0, P1 = 1, P2 = 2 }

	public enum Races { Roman = 0, Gaul = 1, Nubian = 2 }

	public enum BodyPart { Head = 1 }

	public enum EquipmentSprite { Armor = 8, Helmet = 9, LeftArm = 10, RightArm = 11, Shield = 12, Weapon = 13, BackLeg = 14, Shoes = 15 }

	public enum Equipment { Armor = 0, Gloves = 2, Shield = 3, Weapon = 4, Pants = 5, Shoes = 6 }
}
