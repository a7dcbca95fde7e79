/// <summary>
/// Holds the user, application, friend, ignored-user, leaderboard and wallet callback identifiers
/// as public static string fields. They are neither const nor readonly, so any code can read or
/// reassign these shared values at run time.
/// </summary>
public class CONSTANTS
{
	public static string USER_ID = "(user ID)";

	public static string APPLICATION_ID = "(application ID)";
	public static string FRIEND1_ID = "(friend user ID)";
	public static string FRIEND2_ID = "(friend user ID)";
	public static string FRIEND3_ID = "(friend user ID)";
	public static string FRIEND4_ID = "(friend user ID)";
	public static string IGNORING_ID = "(ignored user ID)";

	public static string LEADER_BOARD_ID_SCORE = "10001272";
	public static string LEADER_BOARD_ID_HITS = "10001273";
	public static string LEADER_BOARD_ID_TIME_SECONDS = "(leader board ID)";
	public static string LEADER_BOARD_ID_TIME_MINUTES = "(leader board ID)";
	public static string LEADER_BOARD_ID_TIME_HOURS = "(leader board ID)";

	public static string WALLET_CALLBACK_URL = "(callback URL)";
}
