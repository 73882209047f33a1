/// <summary>
/// Singleton holding the car that called StartOrder, plus shared sprites.
/// </summary>
public class GameLogic : MonoBehaviourSingleton<GameLogic>
{
	public CarEcc carEcc;

	public static bool isAtachingDetaching;

	public static SpriteManager SpriteManager = new SpriteManager();
}
