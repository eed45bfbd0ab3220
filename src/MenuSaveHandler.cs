using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Reads the runs that SaveHandler writes: slot N is the folder Saves/N under
/// Application.persistentDataPath, holding one file per saved day named mode_day.es3.
/// </summary>
public class MenuSaveHandler : Singleton<MenuSaveHandler>
{
    private string RunPath(int slot)
    {
        return Path.Combine(Application.persistentDataPath, "Saves", slot.ToString());
    }

    /// <summary>
    /// A slot holds a run once at least one day of it is saved.
    /// </summary>
    public bool HasRun(int slot)
    {
        return GetSavesList(slot).Count > 0;
    }

    /// <summary>
    /// The mode of the run's last save; null for an empty slot.
    /// </summary>
    public string GetRunType(int slot)
    {
        List<SaveInfo> saves = GetSavesList(slot);
        return saves.Count > 0 ? saves[saves.Count - 1].modeInfo : null;
    }

    /// <summary>
    /// The run's saves from the first day to the last. Files whose names do not read as mode_day
    /// are left out.
    /// </summary>
    public List<SaveInfo> GetSavesList(int slot)
    {
        var saves = new List<SaveInfo>();
        if (!Directory.Exists(RunPath(slot)))
            return saves;

        foreach (string file in Directory.GetFiles(RunPath(slot), "*.es3"))
        {
            string name = Path.GetFileNameWithoutExtension(file);
            int split = name.LastIndexOf('_');
            if (split > 0 && int.TryParse(name.Substring(split + 1), out int day))
            {
                saves.Add(new SaveInfo(day, name.Substring(0, split)));
            }
        }
        saves.Sort((a, b) => a.day.CompareTo(b.day));
        return saves;
    }

    /// <summary>
    /// Removes the run's folder with every save in it. The run's PlayerPrefs keys stay.
    /// </summary>
    public void DeleteRun(int slot)
    {
        if (Directory.Exists(RunPath(slot)))
            Directory.Delete(RunPath(slot), true);
    }
}
