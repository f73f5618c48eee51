/// <summary>
/// Player numbers passed to BattleHUD.Vignette.
/// </summary>
public class Players {

	public const int P1 = 1;
	public const int P2 = 2;
}
