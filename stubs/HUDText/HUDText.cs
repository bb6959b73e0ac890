// Stand-in for NGUI HUD Text (Tasharen's floating-text add-on): the game only holds it in fields.
using UnityEngine;

public class HUDText : MonoBehaviour { }
