/*
 * Saves the current day to an Easy Save file named from the stored run number, campaign or sandbox
 * mode and day count, and loads such a file back. Save points the auto-save manager at that path,
 * saves, and may then delete the previous day's file; Load builds the path from PlayerPrefs and
 * loads only when that file exists.
 */
using UnityEngine;

public class SaveHandler : Singleton<SaveHandler> {
    [SerializeField]
    private int runID;
    [SerializeField]
    private int dayID;

    private void Start() {
        runID = PlayerPrefs.GetInt("RunID", 0);
    }

    public void Save(bool delete = true) {
        runID = PlayerPrefs.GetInt("RunID", 0);
        dayID = DayNightHandler.Instance.Days;

        string tempPath = string.Format("Saves/{0}/{1}_{2}.es3", runID, GameHandler.Instance.campaign ? "campaign" : "sandbox", dayID);

        if (GameHandler.Instance.campaign) {
            ES3AutoSaveMgr.Current.settings.path = tempPath;
        } else {
            ES3AutoSaveMgr.Current.settings.path = tempPath;
        }

        ES3AutoSaveMgr.Current.Save();

        // Keeps the previous file only when the day before is a multiple of five. For example, on
        // day 7 (7 - 1) % 5 is 1, so day 6's file is deleted; on day 6, 5 % 5 is 0, so day 5's
        // file stays.
        if (delete && (DayNightHandler.Instance.Days - 1) % 5 != 0 && dayID > 1) {
            string deletePath = System.IO.Path.Combine(Application.persistentDataPath, string.Format("Saves/{0}/{1}_{2}.es3", runID, GameHandler.Instance.campaign ? "campaign" : "sandbox", (dayID - 1)));
            
            try {
                System.IO.File.Delete(deletePath);
                Debug.Log("Previous save is deleted: " + deletePath);
            }
            catch (System.Exception ex) {
                Debug.Log(ex.ToString());
                Debug.LogWarning("Unable to delete previous save! " + deletePath);
            }
        }
    }

    public void Load() {
        runID = PlayerPrefs.GetInt("RunID", 0);
        dayID = PlayerPrefs.GetInt("DayID", 0);

        if (PlayerPrefs.GetInt("Fromfair", 0) == 1) {
            dayID = 20;
        }

        string path = string.Format("Saves/{0}/{1}_{2}.es3", runID, PlayerPrefs.GetString("Mode", "campaign"), dayID);
        Debug.Log(path);

        if (ES3.FileExists(path)) {
            ES3AutoSaveMgr.Current.settings.path = path;
            ES3AutoSaveMgr.Current.Load();
        }
    }
}
