/*
 * Holds the renderers one character's clothing is drawn with: world sprites for two hat layers,
 * shirt, both sleeves and five suit parts, plus matching UI images for a menu portrait.
 */
using UnityEngine;
using UnityEngine.UI;

public class Customizable_Character : MonoBehaviour
{
    public SpriteRenderer[] hatRenderers;
    public SpriteRenderer shirtRenderer;
    public SpriteRenderer rightSleve;
    public SpriteRenderer leftSleve;
    [Header("TORSO LEFTHAND RIGHTHAND LEFTLEG RIGHTLEG")]
    public SpriteRenderer[] suitRenderers;


    [Header("FOR SQUIRREL IN UI")]
    public Image[] hatRenderersUI;
    public Image shirtRendererUI;
    public Image rightSleveUI;
    public Image leftSleveUI;
    public Image[] suitRenderersUI;
}
