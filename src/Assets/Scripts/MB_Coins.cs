/*
 * Runs a coin run. Activate swaps every belt item not being held for generator object 9 with a
 * particle burst, then puts the generator and belt into coin mode for coinTime at beltSpeed.
 */
using UnityEngine;

public class MB_Coins : MonoBehaviour {
	public float coinTime = 6;
	public float beltSpeed = 2;
	public GameObject FloatingText;
	public Camera UIcam;
	public Generator gen;
	public float[] timeUpgradeLevels;
	public ParticleSystem destroyParticles;
	public ConveyorBelt cb;


	// Use this for initialization
	void Start () {

		int upgrade = PlayerPrefs.GetInt("CoinRunUpgrade",0);
		// Saved levels past the table use the last entry, e.g. level 5 with three entries uses
		// index 2.
		if (upgrade >= timeUpgradeLevels.Length)
		{
			upgrade = timeUpgradeLevels.Length - 1;
		}
		coinTime = timeUpgradeLevels[upgrade];
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Activate (Vector3 boxPosition)
	{
		MasterAudio.PlaySoundAndForget("Mystery_Box_Explode_mhm");
		if (gen.transform.childCount > 0)
		{
			Transform[] tempList = new Transform[gen.transform.childCount];
			int i = 0;
			
			foreach (Transform t in gen.transform)
			{
				tempList [i] = t;
				i++;
			}
			
			// Grabbed items are left alone.
			for (int j = 0; j < tempList.Length; j++)
			{
				ConveyorObject t = tempList[j].GetComponent<ConveyorObject>();
				if (t != null && t.IsGrabbed())
				{
					continue;
				}
				gen.ReplaceObject(tempList[j],9);
				EmitParticles(tempList[j].position);
			}
		}
		MasterAudio.PlaySoundAndForget("CoinRun_Background Sound mhm");
		gen.SetCoins(coinTime, beltSpeed);
		FloatingText.GetComponent<FloatingText>().SetText("Coin Run!");
		Instantiate(FloatingText, UIcam.ScreenPointToRay(Camera.main.WorldToScreenPoint(boxPosition)).origin + new Vector3(0,0,.2f), Quaternion.identity);
		cb.SetHalfSpeed(coinTime,beltSpeed);
	}

	/// <summary>
	/// playOnAwake and kill are set on the prefab only long enough for Instantiate to copy them,
	/// then reset so the prefab itself is unchanged.
	/// </summary>
	public void EmitParticles (Vector3 inputPos)
	{
		destroyParticles.playOnAwake = true;
		destroyParticles.GetComponent<KillParticle>().kill = true;
		Instantiate(destroyParticles, inputPos, Quaternion.identity);
		destroyParticles.GetComponent<KillParticle>().kill = false;
		destroyParticles.playOnAwake = false;
	}
}
