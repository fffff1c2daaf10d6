public class GlobalData {

	/// <summary>
	/// The level being played; the game sets it when a level starts.
	/// </summary>
	public static int currentLevel = 1;

	public static int GetCurrentLevel(){
		return currentLevel;
	}
}
