using UnityEngine;

public class ThemeController : MonoBehaviour {
	public string themeOverride;
	
	public GameTheme[] themes;
	
	[System.Serializable]
	public class GameTheme {
		public string name;
		
		public ThemeChange[] changes;
		
		[System.Serializable]
		public class ThemeChange {
			[System.Serializable]
			public enum changeType {EnableGameObject, DisableGameObject,ChangeTexture}
			
			public changeType type;
			
			public GameObject objectToChange;
			public int materialRef;
			public Texture2D newTexture;
		}
	}
	
	// Use this for initialization
	void Start () {
		//first figure out what theme we should be using (look for any override and/or player prefs)
		GameTheme currentTheme = null;
		
		string preferredTheme = PlayerPrefs.GetString("Theme");
		
		for(int i=0; i < themes.Length; i++) {
			//see if we've specified an override
			if(themes[i].name == themeOverride) {
				currentTheme = themes[i];
				break;
			} else if(themes[i].name == preferredTheme) {
				currentTheme = themes[i];
				//an override further on still wins
				if(string.IsNullOrEmpty(themeOverride))
					break;
			}
		}
		
		// With no match, nothing changes and the scene stays as authored.
		if(currentTheme != null) {
			//we found a theme, so enable all the elements associated with it
			foreach(GameTheme.ThemeChange aChange in currentTheme.changes) {
				switch(aChange.type) {
					case GameTheme.ThemeChange.changeType.EnableGameObject:
						aChange.objectToChange.SetActive(true);
					break;
					case GameTheme.ThemeChange.changeType.DisableGameObject:
						aChange.objectToChange.SetActive(false);
					break;
					case GameTheme.ThemeChange.changeType.ChangeTexture:
						// materialRef must be a valid index into this renderer's materials;
						// reading materials gives the renderer its own material copies.
						aChange.objectToChange.renderer.materials[aChange.materialRef].mainTexture = aChange.newTexture;
					break;
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
