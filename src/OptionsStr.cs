/*
 * Serializable settings kept in the profile; language starts at -1.
 */
using System;

[Serializable]
public class OptionsStr
{
    public bool lowGrapQuality;

    public bool musicOn = true;

    public bool soundOn = true;

    public int language = -1;
}
