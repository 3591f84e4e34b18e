/*
 * Lets a player in the multiplayer menu choose an outfit from the items the profile owns. Browsing
 * and RandomSuit pick IDs from the owned hat, shirt and suit lists in SaveData, write them
 * straight into the playerData entry for playerNumber, and redraw the character from the shared
 * wardrobe sprites. Load reads that same playerData entry back at Start, so the choice is held in
 * SaveData rather than in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomizationControllMenuMulti : MonoBehaviour
{
    public Customizable_Character character;

    public CutomizationMultiHolder wardrobe;

    public string[] hatName;
    public int hatID;

    public string[] shirtName;
    public int shirtID;

    public string[] suitName;

    public int suitID;

    public UnityEngine.UI.Text[] namespaces;

    public int playerNumber;
    /// <summary>
    /// Position of the current ID within its owned list, recomputed on each Change call.
    /// </summary>
    private int iHat;
    private int iShirt;
    private int iSuit;

    void Start()
    {
        Load();
    }

    /// <summary>
    /// Picks each kind independently, so the result can repeat the current outfit.
    /// </summary>
    public void RandomSuit()
    {
        // Integer Random.Range excludes max, so any owned item can be picked.
        hatID = SaveData.staUseGameData.boughtHats [Random.Range (0, SaveData.staUseGameData.boughtHats.Count)];
        shirtID = SaveData.staUseGameData.boughtShirts [Random.Range (0, SaveData.staUseGameData.boughtShirts.Count)];
        suitID = SaveData.staUseGameData.boughtSuits [Random.Range (0, SaveData.staUseGameData.boughtSuits.Count)];
        
        SaveData.staUseGameData.playerData[playerNumber].hatID = hatID;
        SaveData.staUseGameData.playerData[playerNumber].shirtID = shirtID;
        SaveData.staUseGameData.playerData[playerNumber].suitID = suitID;

        character.hatRenderers[0].sprite = wardrobe.hats[SaveData.staUseGameData.playerData[playerNumber].hatID];
        character.hatRenderers[1].sprite = wardrobe.hats[SaveData.staUseGameData.playerData[playerNumber].hatID];
        // hatName is this component's own key array, indexed by the same ID as wardrobe.hats.
        namespaces[0].text = TranslationManager.languageDictionary[hatName[SaveData.staUseGameData.playerData[playerNumber].hatID]]; 

        character.shirtRenderer.sprite = wardrobe.shirts[SaveData.staUseGameData.playerData[playerNumber].shirtID];
        character.rightSleve.sprite = wardrobe.rightSleves[SaveData.staUseGameData.playerData[playerNumber].shirtID];
        character.leftSleve.sprite = wardrobe.leftSleves[SaveData.staUseGameData.playerData[playerNumber].shirtID];
        namespaces[1].text = TranslationManager.languageDictionary[shirtName[SaveData.staUseGameData.playerData[playerNumber].shirtID]]; 

        for (int i = 0; i <= 4; i++)
        {
            character.suitRenderers[i].sprite = wardrobe.suits[i + (SaveData.staUseGameData.playerData[playerNumber].suitID * 5)];
        }
        namespaces[2].text = TranslationManager.languageDictionary[suitName[SaveData.staUseGameData.playerData[playerNumber].suitID]]; 
    }

    public void ChangeHat(int direction)
    {

        // Change ID
        iHat = System.Math.Max(0, SaveData.staUseGameData.boughtHats.IndexOf(hatID));
        if(direction == -1 && iHat != 0)
        {
            iHat += direction;
        }
        else if(direction == 1 && iHat != SaveData.staUseGameData.boughtHats.Count - 1)
        {
            iHat += direction;
        }

        // The owned ID, not the list position, is stored in both hatID and playerData.
        SaveData.staUseGameData.playerData[playerNumber].hatID = hatID = SaveData.staUseGameData.boughtHats[iHat];

        character.hatRenderers[0].sprite = wardrobe.hats[SaveData.staUseGameData.playerData[playerNumber].hatID];
        character.hatRenderers[1].sprite = wardrobe.hats[SaveData.staUseGameData.playerData[playerNumber].hatID];
        namespaces[0].text = TranslationManager.languageDictionary[hatName[SaveData.staUseGameData.playerData[playerNumber].hatID]]; 

    }

    public void ChangeShirt(int direction)
    {
        // Change ID
        iShirt = System.Math.Max(0, SaveData.staUseGameData.boughtShirts.IndexOf(shirtID));
        if(direction == -1 && iShirt != 0)
        {
            iShirt += direction;
        }
        else if(direction == 1 && iShirt != SaveData.staUseGameData.boughtShirts.Count - 1)
        {
            iShirt += direction;
        }

        SaveData.staUseGameData.playerData[playerNumber].shirtID = shirtID = SaveData.staUseGameData.boughtShirts[iShirt];

        character.shirtRenderer.sprite = wardrobe.shirts[SaveData.staUseGameData.playerData[playerNumber].shirtID];
        character.rightSleve.sprite = wardrobe.rightSleves[SaveData.staUseGameData.playerData[playerNumber].shirtID];
        character.leftSleve.sprite = wardrobe.leftSleves[SaveData.staUseGameData.playerData[playerNumber].shirtID];

        namespaces[1].text = TranslationManager.languageDictionary[shirtName[SaveData.staUseGameData.playerData[playerNumber].shirtID]]; 
    }

    public void ChangeSuit(int direction)
    {
        // Change ID
        iSuit = System.Math.Max(0, SaveData.staUseGameData.boughtSuits.IndexOf(suitID));
        if(direction == -1 && iSuit != 0)
        {
            iSuit += direction;
        }
        else if(direction == 1 && iSuit != SaveData.staUseGameData.boughtSuits.Count - 1)
        {
            iSuit += direction;
        }

        SaveData.staUseGameData.playerData[playerNumber].suitID = suitID = SaveData.staUseGameData.boughtSuits[iSuit];


            for (int i = 0; i <= 4; i++)
            {

                Debug.Log((i + SaveData.staUseGameData.playerData[playerNumber].suitID * 5).ToString());
                Debug.Log(SaveData.staUseGameData.playerData[playerNumber].suitID.ToString());
                character.suitRenderers[i].sprite = wardrobe.suits[i + (SaveData.staUseGameData.playerData[playerNumber].suitID * 5)];
            }

        namespaces[2].text = TranslationManager.languageDictionary[suitName[SaveData.staUseGameData.playerData[playerNumber].suitID]]; 
    }

    /// <summary>
    /// Writes back the IDs read by Load or last chosen by browsing or RandomSuit.
    /// </summary>
    public void SaveChanges()
    {
        // Browsing and RandomSuit already write playerData, so this only changes something when
        // playerData was altered elsewhere after Load.
        SaveData.staUseGameData.playerData[playerNumber].hatID = hatID;
        SaveData.staUseGameData.playerData[playerNumber].shirtID = shirtID;
        SaveData.staUseGameData.playerData[playerNumber].suitID = suitID;
    }

    public void Load()
    {

        hatID = SaveData.staUseGameData.playerData[playerNumber].hatID;
        shirtID = SaveData.staUseGameData.playerData[playerNumber].shirtID;
        suitID = SaveData.staUseGameData.playerData[playerNumber].suitID;

        character.hatRenderers[0].sprite = wardrobe.hats[hatID];
        character.hatRenderers[1].sprite = wardrobe.hats[hatID];
        character.shirtRenderer.sprite = wardrobe.shirts[shirtID];
        character.rightSleve.sprite = wardrobe.rightSleves[shirtID];
        character.leftSleve.sprite = wardrobe.leftSleves[shirtID];

        for (int i = 0; i <= 4; i++)
        {
            character.suitRenderers[i].sprite = wardrobe.suits[i + (suitID * 5)];
        }

        // Names are shown translated here, and only in scene build index 1.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1)
        {
            namespaces[0].text = TranslationManager.languageDictionary[hatName[hatID]];
            namespaces[1].text = TranslationManager.languageDictionary[shirtName[shirtID]];
            namespaces[2].text = TranslationManager.languageDictionary[suitName[suitID]];
        }
    }
}
