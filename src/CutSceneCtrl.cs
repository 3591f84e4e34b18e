/*
 * Plays a cutscene with Animator bools and moves on at any key press. A normal cutscene plays its
 * sound, sets OnScene and destroys itself 1.2 s later. With lastScene set, each press shows the
 * next canvasComics page; after the last page, RestartLevelScene.sceneReloadIndex is set to 1 and
 * the scene EmptyLoadScene is loaded.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class CutSceneCtrl : MonoBehaviour
{
    public static CutSceneCtrl instance;


    public GameObject sceneSingle;

    public GameObject[] canvasComics;
    public bool lastScene;
    Animator anim;
    int lastCutSceneIndex = 0;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {

        anim = GetComponent<Animator>();
        if (lastScene)
        {
            anim.SetBool("OffScene", true);
            GetComponent<AudioSource>().Play();
        }
        else
        {
            anim.SetBool("Intro", true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Any key press skips or advances. Reset input so the same press does not also reach the game.
        if (Input.anyKeyDown)
        {
            Input.ResetInputAxes();

            if (lastScene)
            {
               
                LastScene();
                return;
            }

            GetComponent<AudioSource>().Play();
            anim.SetBool("OnScene", true);
            Destroy(gameObject, 1.2f);
        }

    }


    void LastScene()
    {
        // With three pages, presses raise the index to 1 and then 2, swapping pages each time; the
        // third press reaches 3 and loads EmptyLoadScene.
        lastCutSceneIndex++;

        if (lastCutSceneIndex < canvasComics.Length)
        {

            canvasComics[lastCutSceneIndex - 1].SetActive(false);
            canvasComics[lastCutSceneIndex].SetActive(true);
        }
        else
        {
            RestartLevelScene.sceneReloadIndex = 1;
            SceneManager.LoadScene("EmptyLoadScene");
        }
    }
}
