/*
 * Fills the sibling Text with the localizationKey entry of TranslationManager.languageDictionary
 * when the object is enabled or UpdateLocal is called, once a language is loaded. When numbers is
 * set, the entry is a format string whose {0}, {1} and later slots take those values in order.
 */
using UnityEngine.UI;
using UnityEngine;

public class Translate : MonoBehaviour
{
    public string localizationKey;

    [Header("Jeśli w napisie są liczby")]
    [Tooltip ("Dodajemy w kolejności jak w napisie")]
    public float[] numbers;

    Text tranText;

    [System.NonSerialized] public object[] numbIndex;

    private void Awake()
    {
        tranText = GetComponent<Text>();
    }

    void OnEnable()
    {
        UpdateLocal();
    }


    public void UpdateLocal()
    {
        if (TranslationManager.languageSet)
        {
            if (numbers.Length > 0)
            {
                for (int i = 0; i < numbers.Length; i++)
                {
                    SetStringNumber(numbers[i], i);
                }
            }
            else
            {
                tranText.text = TranslationManager.languageDictionary[localizationKey];
            }
        }

    }


    public void SetStringNumber(object number, int index)
    {
        if (index >= 0)
        {
            bool refresh = false;

            if (numbIndex == null)
            {
                // The cache covers all of numbers from the first call, and slots not yet filled
                // format as empty text.
                numbIndex = new object[System.Math.Max(index + 1, numbers.Length)];
                refresh = true;
            }
            else if (index >= numbIndex.Length)
            {
                System.Array.Resize(ref numbIndex, index + 1);
                refresh = true;
            }

            // An object that differs from the stored one replaces it, is written back to numbers
            // as a float for later reloads, and triggers a redraw.
            if (numbIndex[index] != number)
            {
                numbIndex[index] = number;
                refresh = true;
                numbers[index] = System.Convert.ToSingle(number);
            }

            if (refresh)
            {
                tranText.text = string.Format(TranslationManager.languageDictionary[localizationKey], numbIndex);
            }
        }
    }


}
