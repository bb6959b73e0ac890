/*
 * Pages the mission gallery. Page one shows four fixed base items followed by the first missions,
 * and later pages fill every slot with consecutive missions. nextPage and prevPage wrap around
 * between 1 and numPages.
 */
using UnityEngine;

public class MissionUIController : MonoBehaviour {

	private int currPage = 1;
	private MissionCollection mc;
	public GalleryItem[] galleryItems;
	public UILabel pageLabel;
	private int numPages;
	// Use this for initialization
	void Start () {
		mc = GameObject.Find("MissionCollection").GetComponent<MissionCollection>();
		int numMissions = mc.missionList.Length;
		// Assumes eight missions on page one and twelve on each later page; e.g. 21 missions give
		// ceil(13/12)+1 = 3 pages, and eight or fewer give 1.
		numPages = Mathf.CeilToInt((numMissions - 8f) / 12f) + 1;
		setPage(1);
	}

	private void setPage( int pageNum )
	{
		currPage = pageNum;

		bool firstPage = pageNum == 1;
		int i0 = 4; //4 Missions at certain indices in.
		if( firstPage )
		{
			for( int i = 0; i < i0; i++)
			{
				galleryItems[i].setBaseItem(i);
				NGUITools.SetActive(galleryItems[i].gameObject, true);
			}
		}
		int galleryItemBaseArrayIndex = 0;
		if( !firstPage )
		{
			// e.g. page 2 with 12 items starts at mission 12*1-4 = 8, right after page one's last
			// mission.
			galleryItemBaseArrayIndex = (galleryItems.Length * (pageNum-1))-i0;
			i0 = 0;
		}
		for( int i = i0; i < galleryItems.Length; i++)
		{
			if( galleryItemBaseArrayIndex >= mc.missionList.Length)
			{
				NGUITools.SetActive(galleryItems[i].gameObject, false);
			}else
			{
				NGUITools.SetActive(galleryItems[i].gameObject, true);
				galleryItems[i].setMission(galleryItemBaseArrayIndex);
			}
			galleryItemBaseArrayIndex++;
		}

		pageLabel.text = Language.Get("PAGE") + " " + pageNum + "/" + numPages;
	}
	
	public void nextPage()
	{

		if (currPage == numPages)
		{
			currPage = 1;
		}
		else
		{
			currPage = currPage + 1;
		}

		setPage(currPage);
	}

	public void prevPage()
	{
		
		if (currPage == 1)
		{
			currPage = numPages;
		}
		else
		{
			currPage = currPage - 1;
		}
		
		setPage(currPage);
	}
}
