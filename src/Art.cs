/*
 * Base for plot-gated art: IsAvailable needs a positive recorded choice for name in the chapter
 * when result is COMPLETE or IDEAL, otherwise a non-positive one.
 */
using UnityEngine;

[System.Serializable]
public abstract class Art{
    public int ID;
    public PlotStatus result;

    public string name;
    public string text;
    public Sprite art;

    public virtual bool IsAvailable (int _chapterID) {
        if (result == PlotStatus.COMPLETE || result == PlotStatus.IDEAL) {
            return SerializedSingleton<PlotHandler>.Instance.PositiveChoice(_chapterID, name);
        } else {
            return !SerializedSingleton<PlotHandler>.Instance.PositiveChoice(_chapterID, name);
        }
    }
}
