/*
 * Sets up a gameplay scene and runs its on-screen messages and damage numbers. On Awake it turns
 * on only the environment whose index matches the static level index, finds the player camera and
 * fills the shared animator hash table. Static fields keep the level, timer and flags across scene
 * loads, and Load_level and Next rewrite the level index before loading a scene. Objective and
 * tutorial banners play through one coroutine at a time, which sets UI_updated when it ends. A
 * lazily found singleton lets other scripts reach this manager.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

#region General Variables of Code

#endregion

public class Level_Manager : MonoBehaviour
{
    #region Local Variables

    [Header("Level No For Debuging")]
    public bool isDebuging;
    public int LevelNo;

    [Header("Player Gameobjects")]
    public int PlayerIndex;
    public GameObject player;
    [Space]
    public GameObject playerCamera;
    [HideInInspector]
    public Camera _playerCamera;
    [Space]
    public GameObject[] playerUI;
    [Tooltip("Elemental Object To Show Destination")]
    public GameObject Elemental;
    /// <summary>
    /// These are static, so they outlive scene loads, and levels picks which env_Objects entry
    /// Initialize turns on.
    /// </summary>
    public static int levels, character, weapons, currentPlayer;
    public static float time;
    /// <summary>
    /// Upper bound for the wrap-around in Next.
    /// </summary>
    public const int Total_Levels = 5;
    public static bool levelslection;
    private static Level_Manager _instance;
    [Header("Enemy Objects")]
    public GameObject currentEnemy;
    [Tooltip("Enemy Objects To Spawn")]
    public GameObject[] EnemyObjects;

    [Header("Level Objects With Setting")]

    public Level_Objects[] env_Objects;

    #endregion

    #region UI Realted Variables

    [Header("Canvas Hitpoint Prefab")]
    public GameObject hitpoint_Canvas;
    private GameObject _hitpoint_Canvas;
    private Coroutine bannersCoroutine;
    [HideInInspector]
    public bool UI_updated;
    public UI_Banner ObjBanner;
    public UI_Banner TutorialBanner;
    [Header("Current Message Index")]
    public int index;
    public GameObject FadeImg;
    #endregion

    #region Attached Managers

    [Header("Attached Managers")]
    [HideInInspector]
    public HashIDs _hashIds;
    [HideInInspector]
    private Animator fadeAnim;
    #endregion

    [HideInInspector]
    public Vector3 position = new Vector3(1000f, 1000f, 1000f);
    [HideInInspector]
    public Vector3 resetPosition = new Vector3(1000f, 1000f, 1000f);

    #region Classes

    [System.Serializable]
    public class LightSettings
    {
        [Tooltip("Sky Color in Ligthing")]
        public Color SkyColor;
        [Tooltip("Equator Color in Lighting")]
        public Color EquatorColor;
        [Tooltip("Ground Color In Lighting")]
        public Color GroundColor;
        [Tooltip("Skybox In Lighting")]
        public Material Skybox;
        [Tooltip("Sun In Lightng")]
        public Light DirectionalLight;
    }

    [System.Serializable]
    public class Level_Objects
    {
        public LightSettings light_setting;
        public GameObject EnvObject;
        public Transform player_SpawnPoint;
        [Tooltip("Max time for a level")]
        public float levelTime;
    }

    [System.Serializable]
    public class UI_Banner
    {
        public GameObject banner;
        public Text msg;
    }

    #endregion

    /// <summary>
    /// The scene is searched only while the cache is null, which Unity's overloaded null check also
    /// reports for a destroyed object; if no Level_Manager exists, this returns null.
    /// </summary>
    public static Level_Manager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<Level_Manager>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Initialize must come first because it caches the camera that ShowDamageOnCanvas relies on.
    /// </summary>
    void Awake()
    {
        Initialize();
        Load_HashIds();
        Load_CanvasPrefabs();
    }

    void Initialize()
    {
        // The static timer would otherwise carry over from the previous scene.
        time = 0;
        // With levels = 2 and five entries, only entry 2 is turned on; if levels is at or past the
        // array length, every environment stays off.
        for (int i = 0; i < env_Objects.Length; i++)
        {
            env_Objects[i].EnvObject.SetActive(levels == i ? true : false);
        }

        _playerCamera = playerCamera.GetComponent<Camera>();

        // Falls back to a child camera when the assigned object has no Camera on its root.
        if (!_playerCamera)
        {
            _playerCamera = playerCamera.GetComponentInChildren<Camera>();
        }

    }
    /// <summary>
    /// Animator.StringToHash turns each parameter name into an int once, so animation calls can
    /// pass ints instead of strings.
    /// </summary>
    void Load_HashIds()
    {
        _hashIds.attack_ID = Animator.StringToHash(string.Empty);
        _hashIds.follow = Animator.StringToHash(string.Empty);
        _hashIds.speed = Animator.StringToHash("speed");
        _hashIds.hitReaction = Animator.StringToHash("hitReaction");
        _hashIds.hitReaction_ID = Animator.StringToHash("hitReaction_ID");
        _hashIds.idle = Animator.StringToHash("idle");
        _hashIds.walk = Animator.StringToHash("walk");
        _hashIds.speedMultiplier = Animator.StringToHash("speedMultiplier");
        _hashIds.InSight = Animator.StringToHash("InSight");
        _hashIds.IsCrawling = Animator.StringToHash("IsCrawling");
        _hashIds.IsEating = Animator.StringToHash("IsEating");
        _hashIds.Eating = Animator.StringToHash("Eating");
        _hashIds.attack = Animator.StringToHash("WeakAttack");
        _hashIds.death = Animator.StringToHash("death");
    }
    void Load_CanvasPrefabs()
    {
        _hitpoint_Canvas = hitpoint_Canvas;
    }

    public void LevelEnd(int Score, bool complete, int failScenerio)
    {
        StartCoroutine(Send_LeveComplete(Score, complete, failScenerio));
    }

    IEnumerator Send_LeveComplete(int Score, bool complete, int failScenerio)
    {
        yield return new WaitForSeconds(2f);
    }

    /// <summary>
    /// Setting the static index before the load lets the new scene's Initialize turn on the
    /// matching environment.
    /// </summary>
    public void Load_level(int level)
    {
        levels = level;
        SceneManager.LoadScene("Gameplay_city");
    }

    /// <summary>
    /// Static, so it starts true and keeps its value across scene loads.
    /// </summary>
    public static bool LevelComplete = true;

    public void Start_Manager()
    {
        // Invoke finds the method by its string name after 0.3 seconds, so the compiler does not
        // check that name.
        Invoke("Scene", 0.3f);

    }
    public void Next()
    {
        // Wraps after the last level: levels 4 gives 5, which is not below 5, so it becomes 0,
        // while levels 2 becomes 3.
        levels = (levels + 1) < Total_Levels ? (levels + 1) : 0;
        print(levels);
        SceneManager.LoadScene("Gameplay");
    }

    /// <summary>
    /// Only one banner sequence runs at a time: the running one is stopped, both banners are
    /// hidden, and a new one starts with a 3 second delay.
    /// </summary>
    public void ShowUI_Banners(string obj = null,string tutorial = null, string message = null)
    {
        if (UI_updated)
        {
            UI_updated = false;
        }
        // Without this stop, two coroutines could type into the same banner text at once.
        if (bannersCoroutine != null) StopCoroutine(bannersCoroutine);
        ObjBanner.banner.SetActive(false);
        TutorialBanner.banner.SetActive(false);
        bannersCoroutine = StartCoroutine(Show_UI_Banners_Co(obj, tutorial, message: message, delay: 3f));
    }

    /// <summary>
    /// The objective is typed one character every 0.09 s, so a 20-character text takes 1.8 s. It
    /// then waits the full delay if a tutorial follows, or delay minus 1 if only a message follows,
    /// which is 2 s from ShowUI_Banners. If all three strings are null, nothing is shown and
    /// UI_updated is set at once.
    /// </summary>
    IEnumerator Show_UI_Banners_Co(string obj = null,string tutorial = null, string message = null, float delay = 2.5f)
    {
        if (obj != null)
        {
            // The first player UI is hidden while the objective banner is shown.
            playerUI[0].SetActive(false);
            ObjBanner.banner.SetActive(true);
            ObjBanner.msg.text = string.Empty;
            for (int i = 0; i < obj.Length; i++)
            {
                ObjBanner.msg.text += obj[i];
                yield return new WaitForSeconds(.09f);
            }

            if (tutorial != null)
            {
                yield return new WaitForSeconds(delay);
            }
            else if (message != null)
            {
                yield return new WaitForSeconds(delay - 1f);
            }
        }

        // The tutorial appears all at once, not typed, and replaces the objective banner.
        if (tutorial != null)
        {
            playerUI[0].SetActive(true);
            ObjBanner.banner.SetActive(false);
            ShowTutorial_Banner(tutorial);
            if (message != null)
            {
                yield return new WaitForSeconds(delay - 1f);
            }
        }

        // The message text is not displayed; a non-null message only ends the sequence by hiding
        // both banners and bringing back playerUI[0].
        if (message != null)
        {
            playerUI[0].SetActive(true);
            ObjBanner.banner.SetActive(false);
            TutorialBanner.banner.SetActive(false);
        }
        // When a sequence is stopped early, this line does not run, so UI_updated stays false
        // until a later sequence finishes.
        UI_updated = true;
    }

    /// <summary>
    /// Shows text directly, outside the coroutine, so a running banner sequence can later overwrite
    /// or hide it.
    /// </summary>
    public void ShowObjective_Banner(string str)
    {
        ObjBanner.msg.text = str;
        ObjBanner.banner.SetActive(true);
    }
    public void ShowTutorial_Banner(string str)
    {
        TutorialBanner.msg.text = str;
        TutorialBanner.banner.SetActive(true);
    }

    public void FadeIn()
    {
    }

    public void FadeOut()
    {
    }

    public void ShowDamageOnCanvas(int damage, Vector3 hitpoint)
    {
        // WorldToScreenPoint returns pixel coordinates, with z set to the distance from the
        // camera.
        var canvasPos = _playerCamera.WorldToScreenPoint(hitpoint);

        // The new object is a child of playerUI[1], so that array needs at least two entries; it
        // keeps the prefab's rotation.
        var _canvas = Instantiate(_hitpoint_Canvas, canvasPos, _hitpoint_Canvas.transform.rotation, playerUI[1].transform);

        _canvas.SetActive(true);

        // SendMessage calls a method named Show on the components of the new object; by default,
        // Unity logs an error if none has one.
        _canvas.SendMessage("Show", damage);
    }

    /// <summary>
    /// These are static, not const, so any script can read or reassign these strings at runtime.
    /// </summary>
    public static string isUp_Tutorial = "upTutorial";

    public static string isJump_Tutorial = "jumpTutorial";

    public static string changeLane_Tutorial = "changeLane";

    public static string isDown_Tutorial = "downTutorial";

    public static string isSound_Disable = "soundStatus";

    public static string rateus = "rateus";
    public static string isRated = "israted";
    public static string money = "money";

    public static string Leaderboard = "leaderboard";
}
