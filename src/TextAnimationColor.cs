/*
 * Reveals a Text character by character, optionally wrapping each character in Unity rich-text
 * color tags, and repeats while coroutOn is true. The source string is captured in Start after
 * Translate.UpdateLocal. TextTrigger sets coroutOn and starts the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextAnimationColor : MonoBehaviour
{

    public bool colorize = false;
    public bool randomColor = false;
    public bool charRandomColor = false;
    public bool disappearChar = false;
    /// <summary>
    /// Index into TextColor used when colorize is on, so it must stay within the array's range.
    /// </summary>
    public int oneColorNr;
    public float timeDelay = 0.05f;
    Text orgTextUi;

    string orgText, tempText, tempColorText;

    //Debug list of all unity colors codes
    public string[] TextColor = new string[] { "<color=blue>", "<color=brown>", "<color=green>", "<color=magenta>", "<color=orange>", "<color=lime>", "<color=red>", "<color=yellow>", "<color=white>", "<color=silver>" };

    public bool coroutOn = false;

    void Start()
    {
        orgTextUi = GetComponent<Text>();
        GetComponent<Translate>().UpdateLocal();
        orgText = orgTextUi.text;
    }

    public void StartCoroutColor()
    {
        StartCoroutine(AnimateTextColors());

    }

    IEnumerator AnimateTextColors()
    {
        tempColorText = string.Empty;

        // coroutOn is checked only between passes, so clearing it lets the current pass finish.
        while (coroutOn)
        {
            for (int i = 0; i < orgText.Length; i++)
            {
                if (colorize)
                {
                    if (charRandomColor)
                    {
                        // Integer Random.Range excludes the maximum, so any index of TextColor is picked.
                        oneColorNr = Random.Range(0, TextColor.Length);
                    }

                    tempColorText += TextColor[oneColorNr] + orgText[i] + "</color>";
                } else
                {
                    tempColorText += orgText[i];
                }

                // With disappearChar, only the revealed prefix shows. Otherwise the unrevealed
                // remainder follows unstyled; for example, at i = 1 of "abc" the text is the
                // colored "ab" plus "c".
                if(disappearChar)
                {
                    orgTextUi.text = tempColorText;
                }else
                {
                    orgTextUi.text = tempColorText + orgText.Substring(i + 1);
                }
                
                yield return new WaitForSeconds(timeDelay);
            }

            // Reset each pass so the next one starts from an empty prefix; randomColor then picks
            // one color for the whole next pass.
            tempColorText = string.Empty;

            if (randomColor)
            {
                oneColorNr = Random.Range(0, TextColor.Length);
            }
        }
    }
}
