using System;

/// <summary>
/// One save file of a run: the day it was made on and the mode it was made in ("campaign" or
/// "sandbox"), the two parts of its file name.
/// </summary>
[Serializable]
public class SaveInfo
{
    public int day;
    public string modeInfo;

    public SaveInfo(int _day, string _modeInfo)
    {
        day = _day;
        modeInfo = _modeInfo;
    }

    /// <summary>
    /// The save button's label: the day number alone, as the in-game day counter shows it.
    /// </summary>
    public override string ToString()
    {
        return day.ToString();
    }
}
