/*
 * Draws one player's outfit from the playerData entry for playerNumber, using the shared wardrobe
 * found on GAMECTRL when none is assigned. Start reads the IDs, then paints either the world
 * sprite renderers or, when isInUI is set, the UI image portrait. RestartCharacter rebinds to
 * another player number and repaints the world renderers.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomizationControllMultiPlayer : MonoBehaviour {

    public Customizable_Character character;

    public CutomizationMultiHolder wardrobe;

    public int playerNumber;

    public int hatID;

    public int shirtID;

    public int suitID;

    public Color solid;

    /// <summary>
    /// Colour given to UI images that should not be shown.
    /// </summary>
    public Color transparet;

    public bool isInUI;

    void Start ()
    {
        if (wardrobe == null)
        {
            wardrobe = GameObject.Find("GAMECTRL").GetComponent<CutomizationMultiHolder>();
        }

        GetCharacter();

        if (!isInUI)
        {
            LoadCharacter ();
        }
        else
        {
            LoadUICharacter();
        }
    }

    public void RestartCharacter(int newNr)
    {
        playerNumber = newNr;

        if (wardrobe == null)
        {
            wardrobe = GameObject.Find("GAMECTRL").GetComponent<CutomizationMultiHolder>();
        }
        
        GetCharacter();
        LoadCharacter();
    }

    private void GetCharacter ()
    {
        character = GetComponent<Customizable_Character>();

        hatID = SaveData.staUseGameData.playerData[playerNumber].hatID;
        shirtID = SaveData.staUseGameData.playerData[playerNumber].shirtID;
        suitID = SaveData.staUseGameData.playerData[playerNumber].suitID;
    }

    private void LoadCharacter ()
    {
        character.hatRenderers[0].sprite = wardrobe.hats[hatID];
        character.hatRenderers[1].sprite = wardrobe.hats[hatID];
        character.shirtRenderer.sprite = wardrobe.shirts[shirtID];
        character.rightSleve.sprite = wardrobe.rightSleves[shirtID];
        character.leftSleve.sprite = wardrobe.leftSleves[shirtID];

        for (int i = 0; i <= 4; i++)
        {
            character.suitRenderers[i].sprite = wardrobe.suits[i + (suitID * 5)];
        }
    }

    private void LoadUICharacter ()
    {
        // The UI portrait never shows a hat: both hat images are made transparent.
        ChangeColor(character.hatRenderersUI[0], transparet);
        ChangeColor(character.hatRenderersUI[1], transparet);

        // Shirt 0 hides the three shirt images instead of assigning sprites.
        if (shirtID != 0)
        {
            character.shirtRendererUI.sprite = wardrobe.shirts[shirtID];
            character.rightSleveUI.sprite = wardrobe.rightSleves[shirtID];
            character.leftSleveUI.sprite = wardrobe.leftSleves[shirtID];
        }
        else
        {
            ChangeColor(character.shirtRendererUI, transparet);
            ChangeColor(character.rightSleveUI, transparet);
            ChangeColor(character.leftSleveUI, transparet);
        }

        // Suit 0 leaves the suit images as they are; suit 1 also rescales suit image 2 and the
        // right sleeve image before the five suit sprites are set.
        if (suitID != 0)
        {
            if (suitID == 1)
            {
                character.suitRenderersUI[2].transform.localScale = Vector3.one * 2.7f;

                character.rightSleveUI.transform.localScale = Vector3.one * 0.37f;
            }

            for (int i = 0; i <= 4; i++)
            {
                character.suitRenderersUI[i].sprite = wardrobe.suits[i + (suitID * 5)];
            }
        }
    }

    private void ChangeColor (Image imag, Color clr)
    {
        imag.color = clr;
    }
}
