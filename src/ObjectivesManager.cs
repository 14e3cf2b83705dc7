/*
 * Runs each level as a numbered script of steps. A static objectiveCounter is advanced by timed
 * Invokes or by outside calls to UpdateObjectiveCounter. CheckForUpdatedObjective then sends the
 * new step to Level1 or Level2 for the selected level. Steps show dialogues, fade the screen, move
 * the player and switch on child groups under the level object. Death goes through GameOver, which
 * allows one rewarded revive per level before MakeLevelFail ends it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class ObjectivesManager : MonoBehaviour {

	
	/// <summary>
	/// Lazily found on first access and then cached.
	/// </summary>
	static ObjectivesManager _instance = null;
	public static ObjectivesManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<ObjectivesManager>();
			}
		
			return _instance;
		}
	}

  /// <summary>
  /// Animator parameter hashes are filled in Awake, so components that read them in their own Start
  /// see filled values.
  /// </summary>
  [HideInInspector]
	public HashIDs _hashIds;

	public GameObject player, playerCam;
	public LevelNo levelNO;
	public bool selectLevelhere;
	public LevelObject[] levelObjects;
	public ControlsManager  controlsManager;
	public LevelManager levelManager;
	public SoundManager soundManager;
	public Fading fader;

	/// <summary>
	/// The counter value at which the level counts as complete, taken from the selected level's
	/// LevelObject.
	/// </summary>
	private int currentLevelObjectives;
	/// <summary>
	/// The current step of the level script. It is static, so OffObject and other scripts advance
	/// it through the instance.
	/// </summary>
	public static int objectiveCounter;
	/// <summary>
	/// The counter value that was last dispatched. It stops the same step from running twice when
	/// CheckForUpdatedObjective is called again without a change.
	/// </summary>
	private int lastObjective;
	private int start, end;


	/// <summary>
	/// These are static and survive scene reloads, which is why Start resets them.
	/// </summary>
	public static bool levelComplete = false, levelFailed = false;
	public static bool gameOver;

	private GameObject levelObject;
	public GameObject noVideoAvailable;

	/// <summary>
	/// Indexed in step with playerWeapon.weaponOrder.
	/// </summary>
	public int[] ammosReward;
	public PlayerWeapons playerWeapon;

	void Awake() {
		Load_HashIds();
	}

	private void Load_HashIds()
	{
		_hashIds.attack_ID = Animator.StringToHash("AttackID");
		_hashIds.follow = Animator.StringToHash("follow");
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
		_hashIds.idle = Animator.StringToHash("idle"); ;
	}

	void OnMap(){
	}
	void OffMap(){
	}
	void LevelComplete(){
		levelManager.LevelComplete();
		gameObject.SetActive(false);

	}

	/// <summary>
	/// Consumes the levelFailed flag so the failure screen is raised only once.
	/// </summary>
	public void CheckForLevelFailed() {
		if (levelFailed) {
			levelFailed = false;
			controlsManager.HideHud ();
			controlsManager.HidePlayerControls ();
			controlsManager.HideCurrentObjective ();
			levelManager.LevelFailed ();
			controlsManager.HidePause();
			this.gameObject.SetActive (false);
		}

	}

	/// <summary>
	/// Sends "Die" without requiring a receiver, so the call does not error on a player with no Die
	/// method. The object is then deactivated.
	/// </summary>
	public void MakeLevelFail(){
		MakeTimeScaleNormal ();
		soundManager.playButtonSound ();
		levelManager.HideGameOver ();
		GameConstants.getRewardChecked = true;
		player.transform.SendMessage ("Die",SendMessageOptions.DontRequireReceiver);
		levelFailed = true;
		levelManager.LevelFailed ();
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// GameConstants.rewardedVideo is reset in Start. The first death in a level therefore shows
	/// the game over screen with time frozen, and a second death goes straight to MakeLevelFail.
	/// </summary>
	public void GameOver(){
		if (!GameConstants.rewardedVideo) {
			GameConstants.rewardedVideo = true;
			controlsManager.HideHud ();
			controlsManager.HidePlayerControls ();
			controlsManager.HideCurrentObjective ();
			controlsManager.HidePause ();
			Invoke ("GameOverEffects", 0);

		} else {
			
			MakeLevelFail ();
		 }
	
	}
	void GameOverEffects(){
		MakeTimeScaleStop ();
		levelManager.GameOver ();
	}

	/// <summary>
	/// rewardType 0 revives the player and any other value refills ammo. On mobile, a ready
	/// rewarded video is shown and the reward is bound for the ads code to grant. Otherwise an
	/// interstitial is shown and the reward is granted at once, or the noVideoAvailable panel is
	/// shown. On other platforms the reward is granted directly. With no AdsManager on mobile, only
	/// the button sound plays.
	/// </summary>
	public void ShowRewardedVideoToGetReward(int rewardType){
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {

			if (AdsManager.Instance) {
				if (AdsManager.Instance.RewardedVideoAvaible (0)) {
					AdsManager.Instance.ShowRewardedVideo(0);
					AdsManager.Instance.BindReward(rewardType);
				} 
				else if( AdsManager.Instance.InterstitialAvaible(5))
				{
					AdsManager.Instance.ShowAdd1(5);
					if (rewardType == 0) 
					{
						GetReward ();
					} 
					else 
					{
						GetRewardBullets ();
					}
				} else 
				{
					noVideoAvailable.SetActive(true);
				}
			}
		} else {

			Debug.Log("GetReward of Type: " + rewardType);

			if (rewardType == 0) {
				GetReward ();
			} else {
				GetRewardBullets ();
			}

		}

		soundManager.playButtonSound ();

	}

	public void GetReward(){
		gameOver = false;
		player.GetComponent<FPSPlayer> ().HealPlayer (100f, false);
		// Random.Range with ints excludes the upper bound. With three respawn points this picks 0,
		// 1 or 2.
		int rand = Random.Range (0, levelObjects[GameConstants.selectedLevel].playerRespawnPoints.Length);
		player.transform.position = levelObjects[GameConstants.selectedLevel].playerRespawnPoints[rand].position;
		player.transform.rotation = levelObjects[GameConstants.selectedLevel].playerRespawnPoints[rand].rotation;
		GameConstants.getRewardChecked = false;
		levelManager.HideGameOver ();
		// Undoes the time-scale stop set by GameOverEffects.
		MakeTimeScaleNormal ();
		controlsManager.UnHideHud ();
		controlsManager.UnHidePlayerControls ();
		controlsManager.UnHideCurrentObjective ();
		controlsManager.UnHidePause ();

		if (AdsManager.Instance) {
			AdsManager.Instance.UnBindReward(0);
		}
	}


	public void GetRewardBullets(){
		Debug.Log ("GetRewardBullets");
		// Starts at 1, so weaponOrder[0] gets no ammo. Each later slot i receives ammosReward[i],
		// and slots without a WeaponBehavior are skipped.
		for (int i = 1; i < ammosReward.Length; i++) {
			if (playerWeapon.weaponOrder [i].GetComponent<WeaponBehavior> ()) {
				playerWeapon.weaponOrder [i].GetComponent<WeaponBehavior> ().ammo = ammosReward [i];
			}
		
		}

		if (AdsManager.Instance) {
			AdsManager.Instance.UnBindReward(1);
		}
	}

	//********Objectives Manager  
	public void CheckForUpdatedObjective()
	{
		// Completion needs both conditions. levelComplete is set by ObjectivesCompleted, and the
		// counter must equal the level's objective count, for example 12 for a level run by
		// Level2.
		if (objectiveCounter == currentLevelObjectives && levelComplete ) {
			levelComplete = false;
			UpdateCompletedLevels (GameConstants.selectedLevel);
			controlsManager.HidePause ();
			// Invoke runs on scaled time, so this 4 s delay is paused while timeScale is 0.
			Invoke ("LevelComplete", 4f);

		} else if (objectiveCounter != lastObjective) {
			lastObjective = objectiveCounter;
			// Level 0 has no script, and levels 2 to 5 all run the Level2 script.
			switch (GameConstants.selectedLevel) 
			{

			case 0:
				break;


			case 1:
				Level1 ();
				break;


			case 2:
				Level2 ();
				break;


			case 3:
				Level2 ();
				break;

			case 4:
				Level2 ();
				break;

			case 5:
				Level2 ();
				break;
			}
		}
	}

	/// <summary>
	/// Resets the static and global flags left over from any earlier level before the first step
	/// runs.
	/// </summary>
	void Start () {
		GameConstants.shouted = false;
		GameConstants.rewardedVideo = false;
		levelFailed = false;
		objectiveCounter = 0;
		levelComplete = false;
		lastObjective = 0;
		Time.timeScale = 1;
		GameConstants.MainMenuAdd = true;
		GameConstants.getRewardChecked = false;
		if (soundManager) {
			soundManager.PlayGamePlaySound ();
		}

		// selectLevelhere lets the Inspector's levelNO override the menu selection.
		if (selectLevelhere) {
			GameConstants.selectedLevel = (int)levelNO;
		}
		// The children of this object must be ordered by level number. For example, level 3
		// activates the fourth child.
		levelObject = transform.GetChild (GameConstants.selectedLevel).gameObject;
		levelObject.SetActive (true);


		currentLevelObjectives = levelObjects [GameConstants.selectedLevel].levelObjectives;
		// Dispatches step 0 directly, because CheckForUpdatedObjective would skip it while
		// lastObjective is also 0.
		switch (GameConstants.selectedLevel) 
		{

		case 0:
			break;


		case 1:
			Level1 ();
			break;


		case 2:
			Level2 ();
			break;


		case 3:
			Level2 ();
			break;

		case 4:
			Level2 ();
			break;

		case 5:
			Level2 ();
			break;
		}

		if (AdsManager.Instance) 
		{
			AdsManager.Instance.screen = CurrentScreen.GamePlay;
		}

		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			if (AdsManager.Instance) {
				AdsManager.Instance.ShowStat("Level " + GameConstants.selectedLevel);
			}
		}
	}

	/// <summary>
	/// The script for level 1. The children of the level object are used as follows: child 0 is the
	/// spawn point and children 1 to 3 are wave groups. Steps that do not Invoke ObjectiveUpdater
	/// wait for an outside call to UpdateObjectiveCounter.
	/// </summary>
	void Level1()
	{
		switch (objectiveCounter) 
		{
		// FadeIn raises the black overlay's alpha at fadeSpeed per second, which takes 1.25 s at
		// 0.8. The 2 s before FadeOut covers the move to the spawn point.
		case 0:
			FadeIn ();
			Invoke ("FadeOut", 2);
			player.transform.position = levelObject.transform.GetChild (0).position;
			player.transform.rotation = levelObject.transform.GetChild (0).rotation;
			Invoke ("ObjectiveUpdater", 2);
			break;

		case 1:
			// For level 1 this is index 0 in LevelObjectiveDialogue's arrays.
			GameConstants.levelObjectiveTextNo = GameConstants.selectedLevel - 1;
			controlsManager.UnHideObjectiveDialogue();
			break;

		case 2:
			// Sets the time scale to 1 before the first wave is activated.
			MakeTimeScaleNormal();
			controlsManager.HideObjectiveDialogue ();
			GameConstants.objectiveTextNo = 0;
			controlsManager.UnHideCurrentObjective ();
			GameConstants.waveText = "Wave 1!";
			controlsManager.UnHideWaveDialogue ();
			Invoke ("HideWaveDialogue", 2);
			levelObject.transform.GetChild (1).gameObject.SetActive (true);
			break;

		case 3:
			GameConstants.waveText = "Wave Completed!";
			controlsManager.UnHideWaveDialogue ();
			Invoke ("ObjectiveUpdater", 5);
			Invoke ("HideWaveDialogue", 2);
			break;

		case 4:
			GameConstants.waveText = "Wave 2!";
			controlsManager.UnHideWaveDialogue ();
			Invoke ("HideWaveDialogue", 2);
			levelObject.transform.GetChild (2).gameObject.SetActive (true);
			break;

		case 5:
			GameConstants.waveText = "Wave Completed!";
			controlsManager.UnHideWaveDialogue ();
			Invoke ("ObjectiveUpdater", 5);
			Invoke ("HideWaveDialogue", 2);
			break;

		case 6:
			GameConstants.waveText = "Final Wave!";
			controlsManager.UnHideWaveDialogue ();
			Invoke ("HideWaveDialogue", 2);
			levelObject.transform.GetChild (3).gameObject.SetActive (true);
			break;

		// The objective text is hidden and then shown again so that the new objectiveTextNo is
		// read when the text is re-enabled.
		case 7:
			controlsManager.HideCurrentObjective();
			GameConstants.objectiveTextNo = 1;
			controlsManager.UnHideCurrentObjective ();
			ObjectivesCompleted ();	
			break;

		}

	}

	/// <summary>
	/// The script for levels 2 to 5. Four numbered waves use children 1 to 4. After a fade, the
	/// final wave activates children 5 and 6 together.
	/// </summary>
	void Level2()
	{

		switch (objectiveCounter) 
		{
		case 0:
			FadeIn ();
			Invoke ("FadeOut", 2);
			player.transform.position = levelObject.transform.GetChild (0).position;
			player.transform.rotation = levelObject.transform.GetChild (0).rotation;
			Invoke ("ObjectiveUpdater", 2);
			break;

		case 1:
			GameConstants.levelObjectiveTextNo = GameConstants.selectedLevel - 1;
			controlsManager.UnHideObjectiveDialogue();
			break;

		case 2:
			MakeTimeScaleNormal();
			controlsManager.HideObjectiveDialogue ();
			GameConstants.objectiveTextNo = 0;
			controlsManager.UnHideCurrentObjective ();
			GameConstants.waveText = "Wave 1!";
			controlsManager.UnHideWaveDialogue ();
			Invoke ("HideWaveDialogue", 2);
			levelObject.transform.GetChild (1).gameObject.SetActive (true);
			break;

		case 3:
			GameConstants.waveText = "Wave Completed!";
			controlsManager.UnHideWaveDialogue ();
			Invoke ("ObjectiveUpdater", 5);
			Invoke ("HideWaveDialogue", 2);
			break;

		case 4:
			GameConstants.waveText = "Wave 2!";
			controlsManager.UnHideWaveDialogue ();
			Invoke ("HideWaveDialogue", 2);
			levelObject.transform.GetChild (2).gameObject.SetActive (true);
			break;

		case 5:
			GameConstants.waveText = "Wave Completed!";
			controlsManager.UnHideWaveDialogue ();
			Invoke ("ObjectiveUpdater", 5);
			Invoke ("HideWaveDialogue", 2);
			break;

		case 6:
			GameConstants.waveText = "Wave 3!";
			controlsManager.UnHideWaveDialogue ();
			Invoke ("HideWaveDialogue", 2);
			levelObject.transform.GetChild (3).gameObject.SetActive (true);
			break;

		case 7:
			GameConstants.waveText = "Wave Completed!";
			controlsManager.UnHideWaveDialogue ();
			Invoke ("ObjectiveUpdater", 5);
			Invoke ("HideWaveDialogue", 2);
			break;

		case 8:
			GameConstants.waveText = "Wave 4!";
			controlsManager.UnHideWaveDialogue ();
			Invoke ("HideWaveDialogue", 2);
			levelObject.transform.GetChild (4).gameObject.SetActive (true);
			break;

		case 9:
			GameConstants.waveText = "Wave Completed!";
			controlsManager.UnHideWaveDialogue ();
			Invoke ("ObjectiveUpdater", 3);
			Invoke ("HideWaveDialogue", 2);
			break;

		// A fade of about 2 s between the fourth wave and the final wave. The counter then moves
		// on by itself.
		case 10:
			FadeIn ();
			Invoke ("FadeOut", 2);
			Invoke ("ObjectiveUpdater", 2);

			break;

		case 11:
			GameConstants.waveText = "Final Wave!";
			controlsManager.UnHideWaveDialogue ();
			Invoke ("HideWaveDialogue", 2);
			controlsManager.HideCurrentObjective();
			// Shows the objective text for this level, for example index 2 on level 3.
			GameConstants.objectiveTextNo = GameConstants.selectedLevel -1;
			controlsManager.UnHideCurrentObjective();
			levelObject.transform.GetChild (5).gameObject.SetActive (true);
			levelObject.transform.GetChild (6).gameObject.SetActive (true);

			break;

		// Reaching this step completes the level only if the level's objective count is 12.
		case 12:
			
			ObjectivesCompleted ();	
			break;

		
		}

	}

	void Level()
	{
		switch (objectiveCounter) 
		{
		case 0:
			FadeIn ();
			Invoke ("FadeOut", 2);
			player.transform.position = levelObject.transform.GetChild (0).position;
			player.transform.rotation = levelObject.transform.GetChild (0).rotation;
			Invoke ("ObjectiveUpdater", 2);
			break;

		case 1:
			GameConstants.levelObjectiveTextNo = GameConstants.selectedLevel - 1;
			controlsManager.UnHideObjectiveDialogue();
			break;

		case 2:
			MakeTimeScaleNormal();
			controlsManager.HideObjectiveDialogue ();
			levelObject.transform.GetChild(1).gameObject.SetActive (true);
			GameConstants.objectiveTextNo = 0;
			controlsManager.UnHideCurrentObjective ();
			break;

		case 3:
			controlsManager.HideCurrentObjective();
			GameConstants.objectiveTextNo = 1;
			controlsManager.UnHideCurrentObjective ();
			ObjectivesCompleted ();	
			break;

		}

	}

	void LevelC()
	{
		switch (objectiveCounter) 
		{
		case 0:
			FadeIn ();
			Invoke ("FadeOut", 2);
			player.transform.position = levelObject.transform.GetChild (0).position;
			player.transform.rotation = levelObject.transform.GetChild (0).rotation;
			Invoke ("ObjectiveUpdater", 2);
			break;

		case 1:
			GameConstants.levelObjectiveTextNo = GameConstants.selectedLevel - 1;
			controlsManager.UnHideObjectiveDialogue();
			break;

		case 2:
			MakeTimeScaleNormal();
			controlsManager.HideObjectiveDialogue ();
			levelObject.transform.GetChild(1).gameObject.SetActive (true);
			GameConstants.objectiveTextNo = 0;
			controlsManager.UnHideCurrentObjective ();
			break;

		case 3:
			FadeIn ();
			Invoke ("FadeOut", 2);
			Invoke ("ObjectiveUpdater", 2);
			break;

		case 4:
			controlsManager.HideCurrentObjective();
			GameConstants.objectiveTextNo = GameConstants.selectedLevel -1;
			controlsManager.UnHideCurrentObjective();
			levelObject.transform.GetChild(2).gameObject.SetActive (true);
			levelObject.transform.GetChild(3).gameObject.SetActive (true);
			break;

		case 5:
			ObjectivesCompleted ();	
			break;

		}

	}

	void HideWaveDialogue(){
		controlsManager.HideWaveDialogue ();
	}

	/// <summary>
	/// This runs inside the step dispatch, where lastObjective already equals the counter. The
	/// recheck therefore finishes the level only when the counter equals the objective count.
	/// </summary>
	void ObjectivesCompleted(){
		
		controlsManager.HideCurrentObjective ();
		levelComplete = true;
		CheckForUpdatedObjective ();
	}

	void EnablePlayer() {
		player.SetActive (true);
		controlsManager.UnHideControls ();
		controlsManager.UnHidePlayerControls();
		controlsManager.UnHideHud ();
	}

	void DisablePlayer() {
		player.SetActive (false);
		controlsManager.HidePlayerControls ();
		controlsManager.HideHud ();
	}

	/// <summary>
	/// Keeps the highest level reached. PlayerPrefs returns 0 for a missing key, so finishing level
	/// 1 on a first run stores 1. Finishing level 1 again after level 2 leaves the stored 2.
	/// </summary>
	void UpdateCompletedLevels(int completedLevels)
	{
		int lastCompletedLevels = PlayerPrefs.GetInt ("CompletedLevels");
		if (lastCompletedLevels < completedLevels) {
			PlayerPrefs.SetInt ("CompletedLevels", completedLevels);
		}
	}

	public void MakeTimeScaleNormal(){
		Time.timeScale = 1;
	}

	/// <summary>
	/// Also halts Invoke delays and WaitForSeconds until the scale is set back to 1.
	/// </summary>
	public void MakeTimeScaleStop(){
		Time.timeScale = 0;
	}

	IEnumerator ObjectiveUpdater(float seconds) {
		yield return new WaitForSeconds(seconds);
		objectiveCounter++;
	}

	IEnumerator Delay(float seconds) {
		yield return new WaitForSeconds(seconds);
		levelComplete = true;
	}

	/// <summary>
	/// The entry point for scene objects that complete a step. It advances the counter and
	/// dispatches the next step at once.
	/// </summary>
	public void UpdateObjectiveCounter() {
		objectiveCounter++;
		CheckForUpdatedObjective();
	}

	/// <summary>
	/// This is the parameterless form that the level scripts target through Invoke after a delay.
	/// </summary>
	public void ObjectiveUpdater() {
		objectiveCounter++;
		CheckForUpdatedObjective();
	}
	void DelayCounter() {
		objectiveCounter ++;
	}

	void FadeIn(){
		fader.FadeIn1 ();
	}
	void FadeOut(){
		fader.FadeOut1 ();
	}


}
