/*
 * Holds the crate sprites that crates pick from at random.
 */
using UnityEngine;

public class CrateHolder : MonoBehaviour {

    public Sprite[] crates;
}
