/*
 * Holds a reference to a section heading label; its Start and Update do nothing.
 */
using UnityEngine;

public class SectionDivider : MonoBehaviour
{
    public UILabel sectionName;

    void Start()
    {	}
    void Update()
    {}
}
