/*
 * On each enable, finds the MissionCollection by object name and shows the mission detail panel if
 * a current mission exists, otherwise the empty panel.
 */
using UnityEngine;

public class PauseManager : MonoBehaviour {
	
	public GameObject missionDetailPanel;
	public GameObject emptyPanel;
	private Mission myMission;


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnEnable () {

		GetMission();

		if( myMission != null )
		{
			NGUITools.SetActive(missionDetailPanel,true);
			NGUITools.SetActive(emptyPanel, false);
		}else
		{
			NGUITools.SetActive(missionDetailPanel, false);
			NGUITools.SetActive(emptyPanel, true);
		}
	}
	

	private void GetMission()
	{
		MissionCollection mc;
		mc = GameObject.Find("MissionCollection").GetComponent<MissionCollection>();
		myMission = mc.getCurrentMission();
	}
}
