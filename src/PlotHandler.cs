/*
 * Holds each chapter's plot choices as title-to-status maps and persists them in PlayerPrefs under
 * keys of the form RunID_key. Outside fair scenes SetChoice saves order outcomes and Start reads
 * fair results. Inside fair scenes it is the reverse, so loading never writes back a key it just
 * read. FinishFair passes every chapter choice to the fair art controller and returns the game to
 * building mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class PlotHandler : SerializedSingleton<PlotHandler>
{
    /// <summary>
    /// The list index is the chapter, 0 for chapter one. Each map must already hold every title
    /// used, since SetChoice and GetChoice never add keys; an out-of-range chapter index throws.
    /// </summary>
    [SerializeField]
    private List<Dictionary<string, PlotStatus>> keyChoices = new List<Dictionary<string, PlotStatus>>();

    private void Start()
    {
        // Fair scenes load chapter-one order outcomes, and Fair2 also loads chapter two's. Other
        // scenes, except during the father tutorial, load both fairs' results under the shared
        // title FairWin.
        if (SceneManager.GetActiveScene().name.Contains("Fair"))
        {
            LoadChoice(0, "Chapter1France", "FrenchOrder");
            LoadChoice(0, "Chapter1Olivia", "OliviaOrder");
            LoadChoice(0, "Chapter1OliviaEarrings", "OliviaOrderEarrings");
            LoadChoice(0, "Chapter1Finley", "FinleyOrder");
            LoadChoice(0, "Chapter1Bandits", "BanditsOrder");
            if (SceneManager.GetActiveScene().name == "Fair2")
            {
                LoadChoice(1, "Chapter2Bag", "BanditsBag");
                LoadChoice(1, "Chapter2Bandits", "BanditsOrder");
                LoadChoice(1, "Chapter2Baron", "BaronOrder");
                LoadChoice(1, "Chapter2BaronSecond", "BaronSecondOrder");
                LoadChoice(1, "Chapter2France", "FrenchOrder");
                LoadChoice(1, "Chapter2OliviaNecklace", "OliviaNecklace");
                LoadChoice(1, "Chapter2Finley", "FinleyOrder");
                LoadChoice(1, "Chapter2Monks", "MonksThirdOrder");
                LoadChoice(1, "Chapter2Witches", "WitchesThirdOrder");

            }
        }
        else if(!Singleton<GameHandler>.Instance.IsFatherTutorial())
        {
            LoadChoice(0, "Chapter1Fair", "FairWin");
            LoadChoice(1, "Chapter2Fair", "FairWin");
        }        
    }

    private void LoadChoice(int chapterIndex, string getString, string choiceTitle)
    {
        // Builds the key as RunID_getString, e.g. run 2 with Chapter1Olivia reads
        // 2_Chapter1Olivia; a missing key reads as 0 and is cast to PlotStatus.
        int value = PlayerPrefs.GetInt(String.Format("{0}_{1}", PlayerPrefs.GetInt("RunID", 0), getString));
        SetChoice(chapterIndex, choiceTitle, (PlotStatus)value);
    }

    public void FinishFair(int _chapter)
    {
        // Every title in the chapter is passed to SetArts, whatever its status.
        foreach (var order in keyChoices[_chapter])
            SerializedSingleton<FairArtsController>.Instance.SetArts(order.Key, _chapter);
        Singleton<GameHandler>.Instance.menuOpen = false;
        Singleton<GameHandler>.Instance.menuType = GameHandler.BuildTypes.BUILDING;
        SerializedSingleton<InterfaceHandler>.Instance.FinishFair();
    }

    public bool PositiveChoice(int chapterIndex, string choiceTitle)
    {
        // True only when the chapter has the title with status COMPLETE or IDEAL; a missing title
        // counts as false without logging.
        return keyChoices[chapterIndex].ContainsKey(choiceTitle) &&
            (keyChoices[chapterIndex][choiceTitle] == PlotStatus.COMPLETE ||
            keyChoices[chapterIndex][choiceTitle] == PlotStatus.IDEAL);
    }

    public void SetChoice(int chapterIndex, string choiceTitle, PlotStatus status)
    {
        if (keyChoices[chapterIndex].ContainsKey(choiceTitle))
        {
            keyChoices[chapterIndex][choiceTitle] = status;
            // The status in memory is already updated. Outside fairs only order titles are saved,
            // so a FairWin set here stays in memory only. A title maps to a key by chapter, e.g.
            // FrenchOrder becomes Chapter1France or Chapter2France.
            if (!SceneManager.GetActiveScene().name.Contains("Fair"))
            {
                if (chapterIndex == 0)
                {
                    if (choiceTitle == "FrenchOrder")
                        PlayerPrefs.SetInt(String.Format("{0}_{1}", PlayerPrefs.GetInt("RunID", 0), "Chapter1France"), (int)status);
                    if (choiceTitle == "OliviaOrder")
                        PlayerPrefs.SetInt(String.Format("{0}_{1}", PlayerPrefs.GetInt("RunID", 0), "Chapter1Olivia"), (int)status);
                    if (choiceTitle == "OliviaOrderEarrings")
                        PlayerPrefs.SetInt(String.Format("{0}_{1}", PlayerPrefs.GetInt("RunID", 0), "Chapter1OliviaEarrings"), (int)status);
                    if (choiceTitle == "FinleyOrder")
                        PlayerPrefs.SetInt(String.Format("{0}_{1}", PlayerPrefs.GetInt("RunID", 0), "Chapter1Finley"), (int)status);
                    if (choiceTitle == "BanditsOrder")
                        PlayerPrefs.SetInt(String.Format("{0}_{1}", PlayerPrefs.GetInt("RunID", 0), "Chapter1Bandits"), (int)status);

                }
                if (chapterIndex == 1)
                {
                    if (choiceTitle == "BanditsBag")
                        PlayerPrefs.SetInt(String.Format("{0}_{1}", PlayerPrefs.GetInt("RunID", 0), "Chapter2Bag"), (int)status);

                    if (choiceTitle == "BanditsOrder")
                        PlayerPrefs.SetInt(String.Format("{0}_{1}", PlayerPrefs.GetInt("RunID", 0), "Chapter2Bandits"), (int)status);
                    if (choiceTitle == "BaronOrder")
                        PlayerPrefs.SetInt(String.Format("{0}_{1}", PlayerPrefs.GetInt("RunID", 0), "Chapter2Baron"), (int)status);
                    if (choiceTitle == "BaronSecondOrder")
                        PlayerPrefs.SetInt(String.Format("{0}_{1}", PlayerPrefs.GetInt("RunID", 0), "Chapter2BaronSecond"), (int)status);
                    if (choiceTitle == "FrenchOrder")
                        PlayerPrefs.SetInt(String.Format("{0}_{1}", PlayerPrefs.GetInt("RunID", 0), "Chapter2France"), (int)status);
                    if (choiceTitle == "OliviaNecklace")
                        PlayerPrefs.SetInt(String.Format("{0}_{1}", PlayerPrefs.GetInt("RunID", 0), "Chapter2OliviaNecklace"), (int)status);
                    if (choiceTitle == "FinleyOrder")
                        PlayerPrefs.SetInt(String.Format("{0}_{1}", PlayerPrefs.GetInt("RunID", 0), "Chapter2Finley"), (int)status);
                    if (choiceTitle == "MonksThirdOrder")
                        PlayerPrefs.SetInt(String.Format("{0}_{1}", PlayerPrefs.GetInt("RunID", 0), "Chapter2Monks"), (int)status);
                    if (choiceTitle == "WitchesThirdOrder")
                        PlayerPrefs.SetInt(String.Format("{0}_{1}", PlayerPrefs.GetInt("RunID", 0), "Chapter2Witches"), (int)status);
                }
            }
            else
            {
                // Inside fair scenes only FairWin is saved, as Chapter1Fair or Chapter2Fair
                // depending on the chapter.
                if (chapterIndex == 0)
                {
                    if (choiceTitle == "FairWin")
                        PlayerPrefs.SetInt(String.Format("{0}_{1}", PlayerPrefs.GetInt("RunID", 0), "Chapter1Fair"), (int)status);
                }
                if (chapterIndex == 1)
                {
                    if (choiceTitle == "FairWin")
                        PlayerPrefs.SetInt(String.Format("{0}_{1}", PlayerPrefs.GetInt("RunID", 0), "Chapter2Fair"), (int)status);
                }

            }
        }
        else
        {
            Debug.Log(choiceTitle + " doesn't exist in this chapter: " + chapterIndex);
        }
    }

    public PlotStatus GetChoice(int chapterIndex, string choiceTitle)
    {
        if (keyChoices[chapterIndex].ContainsKey(choiceTitle))
        {
            return keyChoices[chapterIndex][choiceTitle];
        }
        else
        {
            // Logs and returns NONE for a missing title, so callers cannot tell it apart from a
            // title stored as NONE.
            Debug.Log(choiceTitle + " doesn't exist in this chapter: " + chapterIndex);
            return PlotStatus.NONE;
        }
    }
}
