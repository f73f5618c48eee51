/// <summary>
/// Hit types passed to BattleHUD.SetP1Health and SetP2Health.
/// </summary>
public class Attack {

	public const int HIT = 1;
	public const int LIGHT_HIT = 2;
	public const int CRITICAL = 3;
	public const int KILLED = 4;
}
