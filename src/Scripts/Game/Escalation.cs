/*
 * Holds serializable data only: a list of time-stamped segments, each with a set of pattern
 * difficulties.
 */
using UnityEngine;

public class Escalation : MonoBehaviour {

    [System.Serializable]
	public class EscalationSegments
    {
        public float time;
        public ObjectPattern.PatternDifficulty[] difficulties;

    }

    public EscalationSegments[] escalations;

}
