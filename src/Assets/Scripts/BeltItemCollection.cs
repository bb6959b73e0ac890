/*
 * Picks a random unlocked belt item from this object's children for a requested category name.
 * Start marks the always-unlocked items and builds the name-to-category map, so GetBeltItem must
 * not run before it. A queued rare item set through SetNextRareSpawn overrides the rare pick once
 * and is cleared after the next call of any category.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BeltItemCollection : MonoBehaviour
{
    public enum Category
    {
        Paper, Glass, Plastic, Metal
    }
    public BeltItem[] alwaysUnlocked;

	private BeltItem nextRareSpawn;
	private Dictionary<string, BeltItem.Category> dictionary;

	
	// Use this for initialization
	void Start ()
	{
		foreach(BeltItem item in alwaysUnlocked)
		{
			item.isUnlocked = true;
		}

		dictionary = new Dictionary<string, BeltItem.Category>();

		dictionary.Add("Paper", BeltItem.Category.Paper);
		dictionary.Add("Glass", BeltItem.Category.Glass);
		dictionary.Add("Plastic", BeltItem.Category.Plastic);
		dictionary.Add("Metal", BeltItem.Category.Metal);
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
	
	public BeltItem GetBeltItem(string category)
    {
        BeltItem.Category catEnum;
        // An unknown name leaves catEnum at its default, Paper; "Rare" is not in the map and takes
        // its own branch below.
        dictionary.TryGetValue(category, out catEnum);

	    BeltItem item = null;
		ArrayList compatibleItems = new ArrayList();
		BeltItem[] itemList = GetComponentsInChildren<BeltItem>();
		if(category == "Rare")
        {
			if(nextRareSpawn != null)
            {
				compatibleItems.Add(nextRareSpawn);
			}
            else
            {
				foreach(BeltItem i in itemList)
                {
	                if(i.isUnlocked && i.isRare)
                    {
						compatibleItems.Add(i);
	                }
				}
			}
		}
        else
        {
			foreach(BeltItem i in itemList)
            {
				// Regular picks leave out rare items even when their category matches.
				if(i.category == catEnum && i.isUnlocked && !i.isRare)
                {
					compatibleItems.Add(i);
				}
			}
		}
		
		
		if(compatibleItems.Count>0)
        {
	        // The upper bound is exclusive, so three candidates give an index from 0 to 2; with
	        // none, null is returned.
	        int index = UnityEngine.Random.Range(0, compatibleItems.Count);
	        item = compatibleItems[index] as BeltItem;
		}
        else
        {
		    Debug.Log("No suitable items found for item type " + category);
		}

        if(nextRareSpawn!=null)
        {
	        nextRareSpawn = null;
        }

		return item;
	}

    public void SetNextRareSpawn(BeltItem item)
    {
        nextRareSpawn = item;
    }
}
