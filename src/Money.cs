/*
 * Shows both balances from SaveData.staUseGameData and, on an unaffordable purchase, flashes the
 * matching balance red with a warning sound.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Money : MonoBehaviour
{
    public Text moneyBalanceTxt;
    public Text premiumMoneyBalanceTxt;

    public AudioClip notEnoughSound;
    public AudioSource audioSource;

    void Start()
    {
        ShowCurrentAccountBalance();
    }

	/// <summary>
	/// Start sets the labels only once; call this again after a balance changes.
	/// </summary>
	public void ShowCurrentAccountBalance()
	{
        moneyBalanceTxt.text = "" + SaveData.staUseGameData.money;
        premiumMoneyBalanceTxt.text = "" + SaveData.staUseGameData.premiumMoney;
    }

    public void NotEnoughMoney()
    {
        StartCoroutine(RedText(moneyBalanceTxt));
    }

    public void NotEnoughPremiumMoney()
    {
        StartCoroutine(RedText(premiumMoneyBalanceTxt));
    }

    /// <summary>
    /// Plays the warning clip and blinks the text red twice at 0.1 seconds per phase, about 0.4
    /// seconds in all, ending white whatever its earlier color.
    /// </summary>
    IEnumerator RedText (Text txt)
    {
        audioSource.PlayOneShot(notEnoughSound);
        txt.color = Color.red;
        yield return new WaitForSeconds(0.1f);
        txt.color = Color.white;
        yield return new WaitForSeconds(0.1f);
        txt.color = Color.red;
        yield return new WaitForSeconds(0.1f);
        txt.color = Color.white;
        yield return new WaitForSeconds(0.1f);
        yield return null;


    }
}
