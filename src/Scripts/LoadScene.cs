/*
 * Loads a scene by build index, once, from Update. It can first wait until the cloud layer is
 * ready and user resources are requested, then picks single or additive and blocking or
 * asynchronous loading. Async loads run at aSyncTimeScale with low background priority and set
 * time scale back to 1 when they finish. After an additive async load it notifies stats,
 * destroy-on-load objects, missions, the menu camera and the cloud, then destroys its own object
 * unless deleteAfterLoad is off.
 */
using UnityEngine;
using System.Collections;

public class LoadScene : MonoBehaviour {
    public float aSyncTimeScale = 1;
	public bool additive;
	public bool aSync;
	public int sceneIndex;
    public bool waitForCloud;
    public bool deleteAfterLoad = true;

    private bool loadInitiated;
	
	// Use this for initialization
	void Start () {
	
	}
    
	
	// Update is called once per frame
	void Update () {
        // While waiting, every frame returns early, and getUserResources is requested exactly
        // once, on the first frame IsReady reports true.
        if (waitForCloud) {
            if (CloudAccess.IsReady()) {
                SwrveResource.getUserResources();
                waitForCloud = false;
            } else {
                return;
            }
        }

        // loadInitiated lets only the first pass reach LoadFunction, so one loader never starts
        // two loads.
        if (!loadInitiated) {
		    loadInitiated = true;
            LoadFunction();
	    }
    }
    
    private void LoadFunction() {    
        // CheckToDestroy runs with false before any load, and on the additive async path it runs
        // again with true once loading is done.
        DestroyOnLevelLoad.CheckToDestroy(sceneIndex, false);

        if (aSync) {
            Application.backgroundLoadingPriority = ThreadPriority.Low;
            
            Time.timeScale = aSyncTimeScale;
        } else {
            Time.timeScale = 1;
        }
    
        if(additive) {
            
		    if(aSync){
                StartCoroutine(LoadAsyncAdditive());
            } else {
                Application.LoadLevelAdditive(sceneIndex);
            }
            
        } else {
            if(aSync){
                StartCoroutine(LoadAsync());
            } else {
                Application.LoadLevel(sceneIndex);
            }
        }
    }
    
	IEnumerator LoadAsync(){
		AsyncOperation aso = Application.LoadLevelAsync(sceneIndex);
		yield return aso;
        Time.timeScale = 1;
	}
	
	IEnumerator LoadAsyncAdditive() {
        ParticlePlayer.StopPlayingAll(sceneIndex);
        
        AsyncOperation aso = Application.LoadLevelAdditiveAsync(sceneIndex);
		yield return aso;
        StatTracking.CheckToClearStats(sceneIndex);
		DestroyOnLevelLoad.CheckToDestroy(sceneIndex, true);
        MissionCollection.LevelLoaded(sceneIndex);
		MenuCameraMove.LevelLoaded(sceneIndex);
		CloudAccess.PrepareAndSendToCloud();

        Time.timeScale = 1;
        
        if (deleteAfterLoad) {
		    Destroy(gameObject);
		}
	}
	
	//for convenience
	public static void Load(int index, bool add = true, bool sync = true){
		// This creates a loader that defaults to additive and asynchronous and has waitForCloud
		// off, so its own Update starts the load on its next frame.
		GameObject g = new GameObject("SceneLoader",new System.Type[]{typeof(LoadScene)});//create a new game object and attach this script
		LoadScene l = g.GetComponent<LoadScene>();
		l.sceneIndex = index;
		l.additive = add;
		l.aSync = sync;
	}
}
