/*
 * Collects score changes during a frame and shows each one as floating text in Update. Scores
 * arriving within 0.1 units of a queued entry are added to that entry, so they show as one number.
 * The static instance is set in Start and cleared in OnDestroy, and the static AddScore depends on
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FloatingTextSpawner : MonoBehaviour
{
    public static FloatingTextSpawner instance;
    public FloatingText ftPrefab;
    List<FloatingScore> scoresToSpawn;

    void Start()
    {
        instance = this;
        scoresToSpawn = new List<FloatingScore>();
    }

    void Update()
    {
        if (scoresToSpawn.Count > 0)
        {
            for (int i = 0; i < scoresToSpawn.Count; ++i )
            {
                // Entries that net to zero, such as +100 then -100 at the same spot, are skipped.
                if (scoresToSpawn[i].scoreToShow == 0)
                {
                    continue;
                }
                if (scoresToSpawn[i].scoreToShow > 0)
                {
                    // The text is set on the prefab before Instantiate so that the new copy
                    // carries it; positive values get a plus sign and negative ones already have
                    // their minus.
                    ftPrefab.SetText("+" + scoresToSpawn[i].scoreToShow);
                }
                else
                {
                    ftPrefab.SetText("" + scoresToSpawn[i].scoreToShow);
                }
                Instantiate(ftPrefab.gameObject, scoresToSpawn[i].position, Quaternion.identity);
            }
            scoresToSpawn.Clear();
        }
    }

    public void addScore(int score, Vector3 position)
    {
        FloatingScore newScore = new FloatingScore(score, position);
        for (int i = 0; i < scoresToSpawn.Count; ++i)
        {
            float dist = Vector3.Distance(scoresToSpawn[i].position, position);
            // Two -100 changes at the same spot become one entry showing -200.
            if (dist < .1f)
            {
                scoresToSpawn[i].scoreToShow += score;
                return;
            }
        }
        scoresToSpawn.Add(newScore);
    }


    public static void AddScore(int score, Vector3 position)
    {
        instance.addScore(score, position);
    }

    void OnDestroy()
    {
        instance = null;
    }

    public class FloatingScore
    {
        public int scoreToShow;
        public Vector3 position;
        public FloatingScore(int _score, Vector3 _position)
        {
            position = _position;
            scoreToShow = _score;
        }
    }
}
