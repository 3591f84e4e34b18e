/*
 * Sets up a land selection button. It reads the unlock flag for its first level scene from
 * PlayerPrefs. If the level is unlocked, it enables the button, whitens its images and shows the
 * summed best scores against landMaxScore.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class LandButton : MonoBehaviour {

    public int nrScenyLevelu;

    private int landOdblokowany;
    private int landScore;
    public int landMaxScore;

    private Button btn;
    private Image imgBG;
    public Image imgNrLandu;

    public GameObject imgCherry;

    public Text ScoreText;

    // Use this for initialization
    void Start()
    {
        landOdblokowany = PlayerPrefs.GetInt("Level" + nrScenyLevelu);

        ObliczLandScore();
        
        btn = GetComponent<Button>();
        imgBG = GetComponent<Image>();

        // Only a stored value of exactly 1 unlocks the button; otherwise it keeps its scene-set
        // state.
        if (landOdblokowany == 1)
        {
            btn.interactable = true;
            imgBG.color = Color.white;
            imgNrLandu.color = Color.white;
            ScoreText.gameObject.SetActive(true);
            imgCherry.gameObject.SetActive(true);
            ScoreText.text = landScore + " / " + landMaxScore;
            
        }
    }

  

    public void LoadSceneLand(string nazwaSceny)
    {
        SceneManager.LoadScene(nazwaSceny);
    }

    void ObliczLandScore()
    {
        // Sums "LevelScr" for ten consecutive build indices starting at nrScenyLevelu, for example
        // 5 to 14 for 5. Missing keys read as 0.
        for (int i = nrScenyLevelu; i < nrScenyLevelu + 10; i++)
        {
            landScore += PlayerPrefs.GetInt("LevelScr" + i);
        }
    }
}
