/*
 * Waits for the first key press, then runs a half-second start sequence. It hides the level info
 * and shows the red flare and toxic wave. After the wait it hides the flare, enables the player's
 * movement script and the wave's script, and removes itself.
 */
using UnityEngine;
using System.Collections;

public class StartEndless1Player : MonoBehaviour {
	bool startCorut;
	public GameObject MobileUI;

	public PlayerManager playerScript;
	public PlayerManagerAstro playerScriptAstro;
	public PlayerManagerWinter playerScriptWinter;

	public GameObject levelInfUI;

	public ToxicWave toxicWaveScript;
	public GameObject toxicWave;
	public GameObject redFlare;

	public AudioSource audioMusic;
	public AudioClip endlessMusic;
	// Update is called once per frame
	void Update () {
		if (Input.anyKey && !startCorut)
		{
			// Clears input so the key that started the run does not carry over as movement.
			Input.ResetInputAxes();
			StartCoroutine(AnimStartRedEndless());
			// Keeps later frames from starting the coroutine again before this component is gone.
			startCorut = true;
		}
	}

	void PlayerScriptOn()
	{
		//Włączanie UsuńPlayera od nowej postaci
		if (playerScript != null)
		{
			// Only the first assigned manager is enabled, checked in the order PlayerManager,
			// Astro, Winter.
			playerScript.enabled = true;
		}
		else if (playerScriptAstro != null)
		{
			playerScriptAstro.enabled = true;
		}
		else if (playerScriptWinter != null)
		{
			playerScriptWinter.enabled = true;
		}
	}

	public IEnumerator AnimStartRedEndless()
	{
		levelInfUI.SetActive(false);
		redFlare.SetActive(true);
		toxicWave.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		if (Application.isMobilePlatform)
		{
			MobileUI.SetActive(true);
		}

		redFlare.SetActive(false);
		PlayerScriptOn();
		toxicWaveScript.enabled = true;
		// Removes only this component, not its GameObject.
		Destroy(this);
	}
}
