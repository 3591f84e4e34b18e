/*
 * Lets a UI event clear all held input through Input.ResetInputAxes.
 */
using UnityEngine;

public class InputClear : MonoBehaviour {

	public void ResetInputMy()
    {
        Input.ResetInputAxes();
    }
	
}
