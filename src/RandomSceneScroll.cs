/*
 * Unless networkMode is set, Start fills the shared sceneRandEndlArray with 1000 random scene
 * indices from 0 up to lotScene, excluding lotScene; ScrollingObjectMulti reads them to choose
 * backgrounds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class RandomSceneScroll : MonoBehaviour {

    public bool networkMode; // false - jezli UI
    public int lotScene;
    public static int[] sceneRandEndlArray = new int[1000];

    void Start () {

        if (!networkMode) {
            for (int i = 0; i < sceneRandEndlArray.Length; i++) {
                sceneRandEndlArray[i] = UnityEngine.Random.Range(0, lotScene);
                print(i + "scene" + sceneRandEndlArray[i]);
            }
        }

	}
}
