/*
 * Runs the single-player wardrobe shop: browsing hats, shirts and suits, buying them with money or
 * premium money, and saving the chosen outfit. OnEnable seeds and binds the owned-item lists in
 * SaveData and computes prices. It then either loads the outfit from PlayerPrefs or, in network
 * mode, starts an RPC exchange that pushes the owner's outfit to every copy of the character. The
 * Change methods move an ID, redraw the character and switch between buy options and the accept
 * button; the Buy methods pay, record ownership and refresh through a Change call; SaveChanges
 * writes the IDs back and grants outfit achievements.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CustomizationControll : MonoBehaviour
{

    public Customizable_Character character;

    public Sprite[] hats;
    public string[] hatName;
    public int hatID;

    public Sprite[] shirts;
    public Sprite[] rightSleves;
    public Sprite[] leftSleves;
    public string[] shirtName;

    public int shirtID;
    // 0 FOR NO SUIT
    [Header("TORSO LEFTHAND RIGHTHAND LEFTLEG RIGHTLEG")]

    public Sprite[] suits;
    public string[] suitName;
    public int suitID;


    public UnityEngine.UI.Text[] namespaces;


    [Header("opcje sklepu")]
    public GameObject[] buyOptions;
    public GameObject[] priceText;
    public float[] price;
    public GameObject acceptButton;

    public AudioSource audioSource;
    public AudioClip boughtAudioClip;

    public List<int> boughtHats;
    public List<int> boughtShirts;
    public List<int> boughtSuits;

    [Header("Options Network")]
    public bool netMode;
    public SpriteRenderer head;
    public SpriteRenderer headhappy;
    public SpriteRenderer tail;
    public PhotonView mPhotonView;

    /// <summary>
    /// Outfit sent over the network as hat, shirt and suit ID; it is filled only on the locally
    /// owned copy, which is also the only copy that sends it.
    /// </summary>
    private int[] suitsNet = new int[3];

    private void OnEnable()
    {
        // A null hat list marks a profile with no shop data yet; FristTime gives it item 0 of each
        // kind before anything reads the lists.
        if (SaveData.staUseGameData.boughtHats == null)
        {
            FristTime();
        }


        if (character == null)
        {
            character = gameObject.GetComponent<Customizable_Character> ();
        }

        // LoadLists must run before calculatePrices, which reads the list counts.
        LoadLists();
        calculatePrices();

        if (!netMode)
        {
            Load();
        }
        else
        {
            mPhotonView = GetComponent<PhotonView>();

            if (mPhotonView.isMine)
            {
                suitsNet [0] = PlayerPrefs.GetInt ("hatID");
                suitsNet [1] = PlayerPrefs.GetInt ("shirtID");
                suitsNet [2] = PlayerPrefs.GetInt ("suitID");
                
            }
            // Every copy raises MessageGetSuit on all clients, and only the owning copy answers
            // it, so each request ends with the owner broadcasting its outfit.
            GetComponent<PhotonView> ().RPC ("MessageGetSuit", PhotonTargets.All);
        }
    }

    void Start()
    {
        // Runs after OnEnable in either mode and redraws the outfit from PlayerPrefs.
        Load();
    }

    private void FristTime()
    {
        // Item 0 of each kind is owned from the start, so the lists have at least one entry and
        // prices begin at the base value.
        boughtHats.Add(0);
        boughtShirts.Add(0);
        boughtSuits.Add(0);

        // The SaveData fields and these fields now refer to the same list objects, so later Adds
        // here change the profile data directly.
        SaveData.staUseGameData.boughtHats = boughtHats;
        SaveData.staUseGameData.boughtShirts = boughtShirts;
        SaveData.staUseGameData.boughtSuits = boughtSuits;

        SaveData.SaveUseProfile();
    }

    private void LoadLists()
    {
        boughtHats = SaveData.staUseGameData.boughtHats;
        boughtShirts = SaveData.staUseGameData.boughtShirts;
        boughtSuits = SaveData.staUseGameData.boughtSuits;
    }


    public void BuyHatButton()
    {
        // On success the current ID is recorded as owned and ChangeHat(0) redraws without moving,
        // which hides the buy option and can re-enable the accept button.
        if (SaveData.staUseGameData.money >= price[0])
        {
            // Progress slot 5 counts purchases of hats, shirts and suits alike.
            SaveData.staUseGameData.achiws.achiwmentProgress[5]++;
            Achievments.SetRankAchievment(5);
            SaveData.staUseGameData.money -= price[0];
            gameObject.GetComponent<Money>().ShowCurrentAccountBalance();
            // No duplicate check here; the buy option is shown only while ChangeHat finds the
            // current ID unowned.
            boughtHats.Add(hatID);
            SaveLists();
            ChangeHat(0);
            audioSource.PlayOneShot(boughtAudioClip);
            SaveData.SaveUseProfile();
        }
        else
        {
            gameObject.GetComponent<Money>().NotEnoughMoney();
        }
    }

    public void BuyShirtButton()
    {
        if (SaveData.staUseGameData.money >= price[1])
        {
            SaveData.staUseGameData.achiws.achiwmentProgress[5]++;
            Achievments.SetRankAchievment(5);
            SaveData.staUseGameData.money -= price[1];
            gameObject.GetComponent<Money>().ShowCurrentAccountBalance();
            boughtShirts.Add(shirtID);
            SaveLists();
            ChangeShirt(0);
            audioSource.PlayOneShot(boughtAudioClip);
            SaveData.SaveUseProfile();
        }
        else
        {
            gameObject.GetComponent<Money>().NotEnoughMoney();
        }
    }

    public void BuySuitButton()
    {
        // Suits are paid with premium money at a fixed price, unlike hats and shirts.
        if (SaveData.staUseGameData.premiumMoney >= price[2])
        {
            SaveData.staUseGameData.achiws.achiwmentProgress[5]++;
            Achievments.SetRankAchievment(5);
            SaveData.staUseGameData.premiumMoney -= price[2];
            gameObject.GetComponent<Money>().ShowCurrentAccountBalance();
            boughtSuits.Add(suitID);
            SaveLists();
            ChangeSuit(0);
            SaveData.SaveUseProfile();
            audioSource.PlayOneShot(boughtAudioClip);
        }
        else
        {
            gameObject.GetComponent<Money>().NotEnoughPremiumMoney();
        }
    }

    public void SaveLists()
    {
        SaveData.staUseGameData.boughtHats = boughtHats;
        SaveData.staUseGameData.boughtShirts = boughtShirts;
        SaveData.staUseGameData.boughtSuits = boughtSuits;
    }

    private void calculatePrices()
    {
        // Each owned item beyond the first adds 50: with three hats owned, the next costs 500 + 50
        // * 2 = 600.
        price[0] = 500 + 50 * (boughtHats.Count - 1);
        price[1] = 500 + 50 * (boughtShirts.Count - 1);

        price[2] = 50;
    }

    // CHANGING CLOTHES		/////	CHANGING CLOTHES
    public void ChangeHat(int direction)
    {
        // Direction -1 or 1 steps within 0 to hats.Length - 1 and stops at the ends; 0 or any
        // other value only redraws the current hat.
        if (direction == -1 && hatID != 0)
        {
            hatID += direction;
        }
        else if (direction == 1 && hatID != hats.Length - 1)
        {
            hatID += direction;
        }

        character.hatRenderers[0].sprite = hats[hatID];
        character.hatRenderers[1].sprite = hats[hatID];

        namespaces[0].text = TranslationManager.languageDictionary[hatName[hatID]]; 

        // An unowned hat hides accept and shows its buy option with a freshly computed price.
        if (!boughtHats.Contains(hatID))
        {
            Debug.Log (hatID + "IF");
            acceptButton.SetActive(false);
            buyOptions [0].SetActive (true);
            calculatePrices ();
            priceText[0].GetComponent<Text>().text = price[0].ToString();
        }
        else
        {
            buyOptions [0].SetActive (false);
            Debug.Log (hatID + "ELSE");
            // Accept is enabled only when no category shows a buy option, so the outfit can be
            // confirmed only while all three shown items are owned.
            if (buyOptions[0].active || buyOptions[1].active || buyOptions[2].active)
            {
                acceptButton.SetActive (false);
            }
            else
            {
                acceptButton.SetActive (true);
            }
        }
    }



    public void ChangeShirt(int direction)
    {  
        if (direction == -1 && shirtID != 0)
        {
            shirtID += direction;
        }
        else if (direction == 1 && shirtID != shirts.Length - 1)
        {
            shirtID += direction;
        }

        // The shirt and both sleeve arrays share shirtID as index.
        character.shirtRenderer.sprite = shirts[shirtID];
        character.rightSleve.sprite = rightSleves[shirtID];
        character.leftSleve.sprite = leftSleves[shirtID];

        namespaces[1].text = TranslationManager.languageDictionary[shirtName[shirtID]]; 

        if (!boughtShirts.Contains(shirtID))
        {
            acceptButton.SetActive (false);
            buyOptions [1].SetActive (true);
            calculatePrices ();
            priceText[1].GetComponent<Text>().text = price[1].ToString();
        }
        else
        {
            buyOptions [1].SetActive (false);
            if (buyOptions[0].active || buyOptions[1].active || buyOptions[2].active)
            {
                acceptButton.SetActive (false);
            }
            else
            {
                acceptButton.SetActive (true);
            }
        }
    }

	public void ChangeSuit(int direction)
	{
		
		// Change ID
		if(direction == -1 && suitID != 0)
		{
            suitID += direction;
		}
        else if(direction == 1 && suitID != ((suits.Length) / 5) - 1)
		{
            suitID += direction;
		}

        Debug.Log(suitID);
        // Suit 2 fills the five renderers from sprites 10 to 14, at i + 2 * 5.
        for (int i = 0; i <= 4; i++)
        {
            character.suitRenderers[i].sprite = suits[i + (suitID * 5)];
        }

        namespaces[2].text = TranslationManager.languageDictionary[suitName[suitID]]; 

        if (!boughtSuits.Contains(suitID))
        {
            acceptButton.SetActive (false);
            buyOptions [2].SetActive (true);
            calculatePrices ();
            priceText[2].GetComponent<Text>().text = price[2].ToString();
        }
        else
        {
            buyOptions [2].SetActive (false);
            if (buyOptions[0].active || buyOptions[1].active || buyOptions[2].active)
            {
                acceptButton.SetActive (false);
            }
            else
            {
                acceptButton.SetActive (true);
            }
        }

	}

    public void SaveChanges()
    {
        // The chosen IDs live in PlayerPrefs, which Load and the network setup read back.
        PlayerPrefs.SetInt("hatID", hatID);
        PlayerPrefs.SetInt("shirtID", shirtID);
        PlayerPrefs.SetInt("suitID", suitID);

        PlayerPrefs.Save();

        // Wearing suit 1, and wearing suit 2 or higher, each unlock a one-time achievement that
        // also adds to the completed total checked by CheckForNolife.
        if (suitID == 1 && !SaveData.staUseGameData.achiws.achiwmentsSingle[0])
        {
            SaveData.staUseGameData.achiws.achiwmentsSingle[0] = true;
            SaveData.staUseGameData.achiws.completed += 1;
            Achievments.SetSingleAchievment(0);

            CheckForNolife();
        }
        if (suitID >= 2 && !SaveData.staUseGameData.achiws.achiwmentsSingle[1])
        {
            SaveData.staUseGameData.achiws.achiwmentsSingle[1] = true;
            SaveData.staUseGameData.achiws.completed += 1;
            Achievments.SetSingleAchievment(1);

            CheckForNolife();
        }

        SaveData.SaveUseProfile();

        // Closes the customization screen through MainMenuControls after saving.
        GameObject.Find("MainMenuControls").GetComponent<MainMenuControls>().Escape();
    }

    public void Load()
    {
        
        // GetInt returns 0 for a missing key, so a new player starts in item 0 of each kind.
        hatID = PlayerPrefs.GetInt("hatID"); 
        shirtID = PlayerPrefs.GetInt("shirtID");
        suitID = PlayerPrefs.GetInt("suitID");

        character.hatRenderers[0].sprite = hats[hatID];
        character.hatRenderers[1].sprite = hats[hatID];
        character.shirtRenderer.sprite = shirts[shirtID];
        character.rightSleve.sprite = rightSleves[shirtID];
        character.leftSleve.sprite = leftSleves[shirtID];

        for (int i = 0; i <= 4; i++)
        {
            character.suitRenderers[i].sprite = suits[i + (suitID * 5)];
        }

        // Only in scene build index 1 are the labels set here, and then to the raw name keys;
        // CustomizeTranslationOn replaces them with translated text.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1)
        {
            namespaces[0].text = hatName[hatID];
            namespaces[1].text = shirtName[shirtID];
            namespaces[2].text = suitName[suitID];
        }
        
    }

    public void CustomizeTranslationOn()
    {
        // The name arrays hold keys into the language dictionary, looked up by the current IDs.
        namespaces[0].text = TranslationManager.languageDictionary[hatName[hatID]];
        namespaces[1].text = TranslationManager.languageDictionary[shirtName[shirtID]]; 
        namespaces[2].text = TranslationManager.languageDictionary[suitName[suitID]]; 
    }

    [PunRPC]
    public void MessageGetSuit()
    {
        
        // Only the owning copy answers, so each request produces one broadcast of the owner's
        // outfit.
        if(mPhotonView.isMine == true)
        {
            SentSuits ();
        }
    }

    public void SentSuits()
    {
        GetComponent<PhotonView>().RPC("LoadNetworkSuit", PhotonTargets.All, suitsNet);
    }
    [PunRPC]
    private void LoadNetworkSuit(int[] suitsT)
    {
        // The incoming IDs are checked against every array they index before any sprite changes,
        // so a short or out-of-range array leaves the character untouched.
        if (suitsT == null || suitsT.Length < 3
            || suitsT[0] < 0 || suitsT[0] >= hats.Length
            || suitsT[1] < 0 || suitsT[1] >= shirts.Length
            || suitsT[1] >= rightSleves.Length || suitsT[1] >= leftSleves.Length
            || suitsT[2] < 0 || suitsT[2] >= suits.Length / 5)
        {
            return;
        }

        character.hatRenderers[0].sprite = hats[suitsT[0]];
        character.hatRenderers[1].sprite = hats[suitsT[0]];
        character.shirtRenderer.sprite = shirts[suitsT[1]];
        character.rightSleve.sprite = rightSleves[suitsT[1]];
        character.leftSleve.sprite = leftSleves[suitsT[1]];

        for (int i = 0; i <= 4; i++)
        {
            character.suitRenderers[i].sprite = suits[i + (suitsT[2] * 5)];
        }

        // The outfit is stored under the PhotonView owner's ID in playerData, the same table other
        // customizers read by player number.
        int ownerId = mPhotonView.owner.ID;

        SaveData.staUseGameData.playerData[ownerId].hatID = suitsT [0];
        SaveData.staUseGameData.playerData[ownerId].shirtID = suitsT [1];
        SaveData.staUseGameData.playerData[ownerId].suitID = suitsT [2];
    }

    private void CheckForNolife()
    {
        // Granted once, when the completed count is exactly eight.
        if (SaveData.staUseGameData.achiws.completed == 8 && !SaveData.staUseGameData.achiws.achiwmentsSingle[8])
        {
            SaveData.staUseGameData.achiws.achiwmentsSingle[8] = true;
            Achievments.SetSingleAchievment(8);
        }
    }
}
