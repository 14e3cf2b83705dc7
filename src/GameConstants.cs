/*
 * Keeps game-wide state in static fields so it outlives scene loads and is shared by the menu,
 * level-selection and gameplay managers. That state covers the selected level, mode strings,
 * mission flags and counters, and the PlayerPrefs key names for saved progress and settings. The
 * only instance behavior publishes an inspector-assigned playerCharacter to the static player
 * field.
 */
using UnityEngine;

public class GameConstants : MonoBehaviour
{
	public static bool infoPanalShowed;

	public static int vehicleNo;


	public static GameObject carSide;
	public static GameObject carSideCompanion;

	public static int companionNo;
	public static int playerNo;
	public static bool companionUsing;

	public static string controls = "Steering";
	public static string vehicle = "Car";

	public static int selectedLevel = 1;

	public static bool MainMenuAddShowdOnce;
	public static bool MainMenuAdd;

	public static string gameMode = "Career";

	public static string dayMode = "Night";

	public static int objectiveTextNo;

	public static int levelFailedTextNo;
	public static int levelObjectiveTextNo;

	public static string waveText = string.Empty;

	public static int toPlantBombsNo = 3;

	public static bool blast;
	public static bool plant;

	public static bool enemyCarHit;
	public static bool informationGot;
	public static bool carHitRobertCar;
	public static bool inRange;
	public static bool clearPlayerInRange;

	public static int punchCounter;


	/// <summary>
	/// These are PlayerPrefs key names, not values; MainMenuManager also uses the literal
	/// "CompletedLevels", so the two must stay equal to share saved progress.
	/// </summary>
	public static string completedLevels = "CompletedLevels";
	public static string qualityLevel = "QualityLevel";
	public static string resolutionLevel = "ResolutionLevel";
	public static string volume = "Volume";

	public static bool rateUsPanelShowed;

	public static int plantBombCounter;

	public static bool getRewardChecked;

    public static GameObject player;

    public GameObject playerCharacter;

    public static bool rewardedVideo;

	public static bool adsRemoved;

	public static bool shouted;

    private void Awake()
    {
        if (playerCharacter != null) {

            // Awake overwrites player whenever a character is assigned, so among several such
            // instances the last to wake wins.
            player = playerCharacter;
        }
    }

    void Start ()
	{
        // Start only fills a still-null player and never replaces one set in Awake.
        if(playerCharacter != null && player == null)
        {
            player = playerCharacter;
        }
	}

}
