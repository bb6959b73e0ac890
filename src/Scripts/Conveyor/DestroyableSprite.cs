/*
 * Removes this object and, when startDoubleTime is set, first starts double-score time for
 * timeToDoubleFor on the linked Score.
 */
using UnityEngine;

public class DestroyableSprite : MonoBehaviour {
    public bool startDoubleTime;
    public float timeToDoubleFor;
    public Score score;
    public void DestroyMe()
    {
        if (startDoubleTime)
        {
            score.SetDoubleTime(timeToDoubleFor);
        }
        Destroy(gameObject);
    }
}
