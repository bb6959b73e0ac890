/*
 * Keeps a camera alive across scene loads. LevelLoaded forwards the loaded scene number to every
 * instance. Scene 1 enables the camera and looks up the menu objects, scene 2 disables camera and
 * listener, and scene 4 plays the intro. TriggerMenu and PlayMenuToGame use objects found for
 * scene 1, so that scene must be handled first.
 */
using UnityEngine;

public class MenuCameraMove : MonoBehaviour {

	Animator anim, EGanim, EGCanim;
	UIControls mainMenuControls;
	Camera cam;
	AudioListener al;

	// Use this for initialization
	void Start () {

		DontDestroyOnLoad(gameObject);
		cam = GetComponent<Camera>();
		al = GetComponent<AudioListener>();
		anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public static void LevelLoaded (int level)
	{
		MenuCameraMove [] cameraMoves = FindObjectsOfType<MenuCameraMove>();
		foreach (MenuCameraMove cameraMove in cameraMoves)
		{
			cameraMove.LevelWasLoadedAdditive(level);
		}
	}

	public void LevelWasLoadedAdditive (int level)
	{
		Debug.Log("Prewarm Shaders");
		Shader.WarmupAllShaders();
		switch (level)
		{
		case 1:
			cam.enabled = true;
			al.enabled = true;
			EGanim = GameObject.Find("Evil_Genius").GetComponent<Animator>();
			EGCanim = GameObject.Find("EG_Controller").GetComponent<Animator>();
			mainMenuControls = GameObject.Find("MainMenuPanel").GetComponent<UIControls>();
			if (PlayerPrefs.GetInt("ReturnFromGame",0) > 0)
			{
				// The flag is cleared so later menu loads do not replay the game-to-menu
				// animation.
				PlayerPrefs.SetInt("ReturnFromGame",0);
				anim.Play("GameToMenu");
			}

			break;
		case 2:
			cam.enabled = false;
			al.enabled = false;
			break;
		case 4:
			anim.Play("IntroToMenu");
			break;
		}
	}

	public void TriggerMenu ()
	{
		if (!mainMenuControls.supressMenu)
		{
			mainMenuControls.ShowMenuOptions();
		}
	}

	public void LoadGame ()
	{
		LoadScene.Load(2);
	}

	public void PlayMenuToGame ()
	{
		anim.Play ("MenuToGame");
		EGCanim.Play("DeactivateEG");
		EGanim.SetBool("Start_game",true);
	}
}
