/*
 * Moves a set of plugins between their own place in the scene and an arm's connection point,
 * driven by the arm's animator. Start deletes the arm when the PlayerPrefs key made from the
 * plugins' name plus "Plugin" is missing or "Empty". Otherwise it saves the plugins' pose and
 * parent and attaches them to the connection. Update puts the plugins back during the Retract
 * state, re-attaches them during Remove, and sets Retrieve once the game is over.
 */
using UnityEngine;

public class PluginArmControl : MonoBehaviour {

    public Transform connection;
    public Transform plugins;
    private Transform pluginsParent;

    private Animator anim;
    private Vector3 pluggedPosition;
    private Quaternion pluggedRotation;

    // Use this for initialization
    void Start () {
        string pPrefs = plugins.name + "Plugin";
        if(PlayerPrefs.GetString(pPrefs, "Empty") == "Empty")
        {
            enabled = false;
            // Disabling first keeps Update from running, since Destroy only takes effect at the
            // end of the frame.
            Destroy(gameObject);
            return;
        }
        anim = GetComponent<Animator>();

        pluggedPosition = plugins.position;
        pluggedRotation = plugins.rotation;
        pluginsParent = plugins.parent;

        plugins.position = connection.position;
        // Attaching the plugins to the connection makes them follow the arm while it animates.
        plugins.rotation = connection.rotation * transform.rotation;
        plugins.parent = connection;
    }
	
	// Update is called once per frame
	void Update () {
        // nameHash holds the full "Layer.State" path, so the comparisons hash the state names with
        // the "Base Layer." prefix.
        int animHash = anim.GetCurrentAnimatorStateInfo(0).nameHash;
        if(animHash == Animator.StringToHash("Base Layer.Retract"))
        {
            // These assignments repeat every frame while the Retract state is playing, holding the
            // plugins at the saved pose.
            plugins.parent = pluginsParent;
            plugins.position = pluggedPosition;
            plugins.rotation = pluggedRotation;
        }
        if(Lives.isGameOver)
        {
            anim.SetBool("Retrieve", true);
        }
        if(animHash == Animator.StringToHash("Base Layer.Remove"))
        {
            // we removed, so we want to move plugin to connection

            plugins.position = connection.position;
            plugins.rotation = connection.rotation * transform.rotation;
            plugins.parent = connection;
        }
	}
}
