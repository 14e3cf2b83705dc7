using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundAudioSourcePlayer : MonoBehaviour {
	static SoundAudioSourcePlayer _instance = null;
	public static SoundAudioSourcePlayer Instance
	{
		get
		{
			// If the instance is null, then retrieve it
			if (_instance == null)
			{
				_instance = FindObjectOfType<SoundAudioSourcePlayer>();
				if (_instance && _instance.gameObject) {
					DontDestroyOnLoad (_instance.gameObject);
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// Keeps one instance across scene loads; later copies destroy themselves.
	/// </summary>
	void Awake()
	{
		// If there is an instance and the instance is not THIS instance, kill THIS instance
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (_instance != this)
		{
			Destroy (gameObject);
		}
	}

	// Use this for initialization
	void Start () {
		// Checks every 3 s, starting after 3 s, and removes the object once the named scene is
		// active.
		InvokeRepeating ("DestroyThisObject", 3, 3);

	}
		void DestroyThisObject(){
			if (SceneManager.GetActiveScene().name == "main scene_For_Bake 5") {
				DestroyImmediate (gameObject);
			}
		}
}
