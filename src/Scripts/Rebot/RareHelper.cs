/*
 * Gives the ConveyorObject on this GameObject the JunkControl and BinSuction from the first
 * BinAssignment whose tagName equals this GameObject's tag. With no match, the existing references
 * stay as they are.
 */
using UnityEngine;



public class RareHelper : MonoBehaviour {

    [System.Serializable]
    public class BinAssignment
    {
        public string tagName;
        public JunkControl jc;
        public BinSuction bs;
    }

    public BinAssignment[] assignableBins;

    private ConveyorObject co;

    // Use this for initialization
    void Start () {

        co = GetComponent<ConveyorObject>();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetAssignment()
    {

        // Calls Start directly when SetAssignment runs before Unity has called it, so the
        // ConveyorObject reference is set first.
        if (co == null)
        {
            Start();
        }

        foreach (BinAssignment b in assignableBins)
        {
            if (b.tagName == tag)
            {
                co.junkControl = b.jc;
                co.bin = b.bs;
                // The first matching entry wins; later entries with the same tag are ignored.
                return;
            }
        }

    }






        
}
