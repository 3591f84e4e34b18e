/*
 * Shared sprite and name tables that multiplayer customizers index by hat, shirt and suit ID, with
 * five suit sprites per ID.
 */
using UnityEngine;

public class CutomizationMultiHolder : MonoBehaviour {

    public Sprite[] hats;
    public string[] hatName;

    public Sprite[] shirts;
    public Sprite[] rightSleves;
    public Sprite[] leftSleves;
    public string[] shirtName;

    [Header("TORSO LEFTHAND RIGHTHAND LEFTLEG RIGHTLEG")]

    public Sprite[] suits;
    public string[] suitName;

}
