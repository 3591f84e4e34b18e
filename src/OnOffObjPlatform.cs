/*
 * Keeps this object only on the matching platform. With onMobile set it survives on mobile
 * platforms, otherwise only on non-mobile ones; a mismatch destroys it in Start.
 */
using UnityEngine;

public class OnOffObjPlatform : MonoBehaviour {

    public bool onMobile;

	// Use this for initialization
	void Start () {
        if(onMobile)
        {
            if (Application.isMobilePlatform)
            {
                this.gameObject.SetActive(true);
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
        else
        {
            if(!Application.isMobilePlatform)
            {
                this.gameObject.SetActive(true);
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
	}
}
