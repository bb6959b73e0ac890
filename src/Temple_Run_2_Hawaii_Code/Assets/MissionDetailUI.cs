/*
 * Shows a gallery item's reward as a 3D model loaded from Resources and parented under this object
 * at a fixed local pose. Unless the material overload turned spinning off, it spins the model each
 * frame around the up axis at the item's rotateRate, in degrees per second.
 */
using UnityEngine;

public class MissionDetailUI : MonoBehaviour {

	public GalleryItem myGalleryItem;
	public UILabel pointsLabel, multiplierValueLabel;

	private GameObject reward3DModel;
	private bool shouldSpin;

	void Start () {

	}
	void Update () {
		// A destroyed model compares equal to null under Unity's object equality, so this check
		// also covers destroyPreviewModel.
		if( reward3DModel != null && shouldSpin)
		{
			reward3DModel.transform.localRotation *= Quaternion.AngleAxis(Time.deltaTime*myGalleryItem.rotateRate, Vector3.up);
		}
	}

	public void fastUnlock()
	{
		myGalleryItem.FastUnlock();
	}

	public void setMyPreviewModel( string resourceString, float scale )
	{
		shouldSpin = true;
		if( reward3DModel != null )
			DestroyImmediate(reward3DModel);
		// An empty path still clears the previous model, leaving no preview.
		if( resourceString == string.Empty )
			return;
		reward3DModel = (GameObject)Instantiate(Resources.Load(resourceString) as GameObject);
		reward3DModel.transform.parent = transform;
		reward3DModel.transform.localScale = scale*Vector3.one;
		reward3DModel.transform.localPosition = new Vector3(146f, 323.7f, -116f);
		reward3DModel.transform.localEulerAngles = new Vector3(315f,0f,0f);
	}

	public void setMyPreviewModel( string resourceString, float scale, Material mat )
	{

		if( reward3DModel != null )
			DestroyImmediate(reward3DModel);
		if( resourceString == string.Empty )
			return;
		reward3DModel = (GameObject)Instantiate(Resources.Load(resourceString) as GameObject);
		reward3DModel.transform.parent = transform;
		reward3DModel.transform.localScale = scale*Vector3.one;
		reward3DModel.transform.localPosition = new Vector3(146f, 323.7f, -116f);
		reward3DModel.transform.localEulerAngles = new Vector3(315f,0f,0f);
		reward3DModel.transform.localRotation *= Quaternion.AngleAxis(315f, Vector3.up);
		reward3DModel.renderer.material = mat;
		// Set only after a successful load; an empty path returns early and keeps the previous
		// spin setting.
		shouldSpin = false;
	}

	public void destroyPreviewModel()
	{
		if( reward3DModel != null )
			DestroyImmediate(reward3DModel);
	}




}
