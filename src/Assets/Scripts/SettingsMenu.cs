using UnityEngine;

public class SettingsMenu : MonoBehaviour 
{
    public UIToggle musicToggle;
    public UIToggle sfxToggle;
    public UILabel musicLabel;
    public UILabel sfxLabel;

    //Fake flags that stop toggles from getting falsely triggered
    private bool firstRunMusic = true;
    private bool firstRunSFX = true;
    
	void Start()
    {
		UpdateAudioStatus();
	}

	private void UpdateAudioStatus()
	{
		Debug.Log ("UPDATING AUDIO STATUS");



        // Music defaults to enabled when the key is missing. The toggles are inverted: value true
        // means off.
        if( PlayerPrefs.GetInt("MusicEnabled", 1) == 1){
            musicToggle.value = false;
			musicLabel.text = Language.Get("MUSIC_ON"); 
            Debug.Log("Music enabled, Changing to name");
			MasterAudio.ResumePlaylist();
		}
        else if(PlayerPrefs.GetInt("MusicEnabled") == 0){
			Debug.Log ("Music disabled.");
			musicLabel.text = Language.Get("MUSIC_OFF");
            musicToggle.value = true;
			MasterAudio.PausePlaylist();
		}

		// A missing SFXEnabled key is written as enabled.
		if (PlayerPrefs.HasKey ("SFXEnabled")) {
            if(PlayerPrefs.GetInt("SFXEnabled") == 1){
				sfxToggle.value = false;
				Debug.Log ("Enabling SFX");
				MasterAudio.UnmuteBus("SFX");
				sfxLabel.text = Language.Get("SFX_ON");
			}
			else{
				Debug.Log ("SFX not enabled.");
				sfxToggle.value = true;
				sfxLabel.text = Language.Get("SFX_OFF");
				MasterAudio.MuteBus("SFX");
			}
		} else {
			PlayerPrefs.SetInt ("SFXEnabled", 1);
			sfxToggle.value = false;
			MasterAudio.UnmuteBus("SFX");
			sfxLabel.text = Language.Get("SFX_ON");
		}
	}

    //For the musicToggle
    public void ToggleMusic()
    {
        Debug.Log("Toggling music");
        Debug.Log("MusicToggle.value = "+musicToggle.value);

        //Trick to stop toggle event from being fired when settings popup appears due to un-updated toggle art
        if (firstRunMusic)
        {
            firstRunMusic = false;
            return;
        }

		if(musicToggle.value == true)
        {
			Debug.Log ("PAUSING PLAYLIST");
			MasterAudio.PausePlaylist();
            PlayerPrefs.SetInt("MusicEnabled", 0);
            //Change the text of the toggle button's label to turn off
			musicLabel.text = Language.Get("MUSIC_OFF");
        }
        else
        {
			Debug.Log ("RESUMING MENU PLAYLIST");
			// Resuming always switches to MenuPlaylist.
			MasterAudio.ChangePlaylistByName("MenuPlaylist", true);
			MasterAudio.ResumePlaylist();
            PlayerPrefs.SetInt("MusicEnabled", 1);
            musicLabel.text = Language.Get("MUSIC_ON");
        }
    }

    //For the SFX toggle
    public void ToggleSFX()
    {
        Debug.Log("Toggling SFX");
        Debug.Log("SFXToggle.value = " + sfxToggle.value);

        //Trick to stop toggle event from being fired when settings popup appears due to un-updated toggle art
        if (firstRunSFX)
        {
            firstRunSFX = false;
        }
        else if (sfxToggle.value == true)
        {
			MasterAudio.MuteBus("SFX");
            PlayerPrefs.SetInt("SFXEnabled", 0);
            sfxLabel.text = Language.Get("SFX_OFF");
        }
        else
        {
			MasterAudio.UnmuteBus("SFX");
            PlayerPrefs.SetInt("SFXEnabled", 1);
            sfxLabel.text = Language.Get("SFX_ON");    
        }
		PlayerPrefs.Save ();
    }
}
