/*
 * Toggles pause when the mouse button is released over the pause button or an object named
 * PauseFade. The ray comes from this object's camera and reaches 2 units. Pausing sets timeScale
 * to 0 and shows the pause screen. Resuming sets timeScale back to 1 and hides it.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class Pause : MonoBehaviour
{
    public Collider pauseButton;
    public GameObject pauseScreen;
    private Camera UIcam;

    private void Start()
    {
        UIcam = GetComponent<Camera>();
    }
    private void Update()
    {
        if(Input.GetMouseButtonUp(0))
        {
            RaycastHit hit;
            // The ray is cast from the UI camera and limited to 2 units, so only colliders close
            // to that camera can be hit.
            if(Physics.Raycast(UIcam.ScreenPointToRay(Input.mousePosition), out hit, 2))
            {
                if(hit.collider == pauseButton || hit.transform.name == "PauseFade")
                {
                    // Any nonzero timeScale counts as running. Resuming always sets exactly 1.
                    if(Time.timeScale != 0)
                    {
                        Time.timeScale = 0;
                        pauseScreen.SetActive(true);
                    }
                    else
                    {
                        Time.timeScale = 1;
                        pauseScreen.SetActive(false);
                    }
                }
            }
        }
    }
}
