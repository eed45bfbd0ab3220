/*
 * Debug overlay, drawn with immediate-mode GUI, that edits the fair-related PlayerPrefs values of
 * the current run and can load the Fair2 scene. Each top button flips one bool that shows or hides
 * its column of option buttons. Every option writes a fixed int or string under a key built as
 * "<RunID>_<name>", with RunID read from PlayerPrefs and defaulting to 0. The upper row sets the
 * fair setup (tent level, fair hosts, province hosts, worker); the lower row sets the outcomes of
 * single events. Values are only written here, never read back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Fair2Cheats : MonoBehaviour
{
    /// <summary>
    /// These eight bools are panel toggles whose names do not match the panels they open
    /// (factionChooser opens the Baron panel, customerSpawner the Bandits panel), so go by the
    /// OnGUI code when editing them.
    /// </summary>
    private bool tentChooser;
    private bool modifierChooser;
    private bool eventChooser;

    private bool factionChooser;
    private bool resourcesAdder;
    private bool factionsAdder;
    private bool customerSpawner;
    private bool workerChooser;

    private void OnGUI()
    {
        // A lower depth draws on top of OnGUI output from scripts with a higher depth.
        GUI.depth = -5;
        // GUI.Button returns true only on the click, so each click flips its panel once. Columns
        // sit 200 px apart at x 50, 250, 450 and 650, with rows 50 px tall.
        if (GUI.Button(new Rect(50, 50, 200, 50), "Палатка"))
        {
            tentChooser = !tentChooser;
        }
        if (tentChooser)
        {
            if (GUI.Button(new Rect(50, 100, 200, 50), "Уровень 0"))
            {
                // Key example: with RunID 7 this writes 7_FairState = 0. The four buttons store
                // tent levels 0 to 3.
                PlayerPrefs.SetInt($"{PlayerPrefs.GetInt("RunID", 0)}_{"FairState"}", 0);
            }
            if (GUI.Button(new Rect(50, 150, 200, 50), "Уровень 1"))
            {
                PlayerPrefs.SetInt($"{PlayerPrefs.GetInt("RunID", 0)}_{"FairState"}", 1);
            }
            if (GUI.Button(new Rect(50, 200, 200, 50), "Уровень 2"))
            {
                PlayerPrefs.SetInt($"{PlayerPrefs.GetInt("RunID", 0)}_{"FairState"}", 2);
            }
            if (GUI.Button(new Rect(50, 250, 200, 50), "Уровень 3"))
            {
                PlayerPrefs.SetInt($"{PlayerPrefs.GetInt("RunID", 0)}_{"FairState"}", 3);
            }
        }

        if (GUI.Button(new Rect(250, 50, 200, 50), "Хозяева ярмарки"))
        {
            modifierChooser = !modifierChooser;
        }
        if (modifierChooser)
        {
            if (GUI.Button(new Rect(250, 100, 200, 50), "Рандом"))
            {
                // Random stores 3 in both the monks and witches keys. Witches stores 1 for witches
                // and 3 for monks, and Monks does the reverse, so the chosen group is the one that
                // gets 1.
                PlayerPrefs.SetInt($"{PlayerPrefs.GetInt("RunID", 0)}_{"Chapter2Monks"}", 3);
                PlayerPrefs.SetInt($"{PlayerPrefs.GetInt("RunID", 0)}_{"Chapter2Witches"}", 3);
            }
            if (GUI.Button(new Rect(250, 150, 200, 50), "Ведьмы"))
            {
                PlayerPrefs.SetInt($"{PlayerPrefs.GetInt("RunID", 0)}_{"Chapter2Monks"}", 3);
                PlayerPrefs.SetInt($"{PlayerPrefs.GetInt("RunID", 0)}_{"Chapter2Witches"}", 1);
            }
            if (GUI.Button(new Rect(250, 200, 200, 50), "Монахи"))
            {
                PlayerPrefs.SetInt($"{PlayerPrefs.GetInt("RunID", 0)}_{"Chapter2Monks"}", 1);
                PlayerPrefs.SetInt($"{PlayerPrefs.GetInt("RunID", 0)}_{"Chapter2Witches"}", 3);
            }
        }

        if (GUI.Button(new Rect(450, 50, 200, 50), "Хозяева провинции"))
        {
            eventChooser = !eventChooser;
        }
        if (eventChooser)
        {
            if (GUI.Button(new Rect(450, 100, 200, 50), "Франция"))
            {
                // France writes 4 and England writes 1 to the same Chapter1France key; these are
                // the only two values this panel can set.
                PlayerPrefs.SetInt($"{PlayerPrefs.GetInt("RunID", 0)}_{"Chapter1France"}", 4);
            }
            if (GUI.Button(new Rect(450, 150, 200, 50), "Англия"))
            {
                PlayerPrefs.SetInt($"{PlayerPrefs.GetInt("RunID", 0)}_{"Chapter1France"}", 1);
            }
        }

        if (GUI.Button(new Rect(650, 50, 200, 50), "Работник"))
        {
            workerChooser = !workerChooser;
        }
        if (workerChooser)
        {
            if (GUI.Button(new Rect(650, 100, 200, 50), "Терис"))
            {
                // The worker is stored as a string name under FairWorker; the random option writes
                // an empty string instead of a name.
                PlayerPrefs.SetString($"{PlayerPrefs.GetInt("RunID", 0)}_{"FairWorker"}", "Therys");
            }
            if (GUI.Button(new Rect(650, 150, 200, 50), "Стоун"))
            {
                PlayerPrefs.SetString($"{PlayerPrefs.GetInt("RunID", 0)}_{"FairWorker"}", "Stone");
            }
            if (GUI.Button(new Rect(650, 200, 200, 50), "Монти"))
            {
                PlayerPrefs.SetString($"{PlayerPrefs.GetInt("RunID", 0)}_{"FairWorker"}", "Monty");
            }
            if (GUI.Button(new Rect(650, 250, 200, 50), "Рандомный"))
            {
                PlayerPrefs.SetString($"{PlayerPrefs.GetInt("RunID", 0)}_{"FairWorker"}", "");
            }
        }

        //Статусы событий

        if (GUI.Button(new Rect(50, 450, 300, 50), "Барон"))
        {
            // The lower row starts at y 450 and sets event outcomes. Across these panels, a
            // completed order writes 1 and a failed one writes 3.
            factionChooser = !factionChooser;
        }
        if (factionChooser)
        {
            if (GUI.Button(new Rect(50, 500, 300, 50), "Сделали первый заказ"))
            {
                PlayerPrefs.SetInt($"{PlayerPrefs.GetInt("RunID", 0)}_{"Chapter2Baron"}", 1);
            }
            if (GUI.Button(new Rect(50, 550, 300, 50), "Провалили первый заказ"))
            {
                PlayerPrefs.SetInt($"{PlayerPrefs.GetInt("RunID", 0)}_{"Chapter2Baron"}", 3);
            }
            if (GUI.Button(new Rect(50, 600, 300, 50), "Сделали второй заказ"))
            {
                // The second Baron order has its own key, so the first and second outcomes can be
                // set independently.
                PlayerPrefs.SetInt($"{PlayerPrefs.GetInt("RunID", 0)}_{"Chapter2BaronSecond"}", 1);
            }
            if (GUI.Button(new Rect(50, 650, 300, 50), "Провалили второй заказ"))
            {
                PlayerPrefs.SetInt($"{PlayerPrefs.GetInt("RunID", 0)}_{"Chapter2BaronSecond"}", 3);
            }
        }

        if (GUI.Button(new Rect(350, 450, 200, 50), "Финли"))
        {
            resourcesAdder = !resourcesAdder;
        }
        if (resourcesAdder)
        {
            if (GUI.Button(new Rect(350, 500, 200, 50), "Сделали заказ"))
            {
                PlayerPrefs.SetInt($"{PlayerPrefs.GetInt("RunID", 0)}_{"Chapter2Finley"}", 1);
            }
            if (GUI.Button(new Rect(350, 550, 200, 50), "Провалили заказ"))
            {
                PlayerPrefs.SetInt($"{PlayerPrefs.GetInt("RunID", 0)}_{"Chapter2Finley"}", 3);
            }
        }

        if (GUI.Button(new Rect(550, 450, 200, 50), "Оливия"))
        {
            factionsAdder = !factionsAdder;
        }
        if (factionsAdder)
        {
            if (GUI.Button(new Rect(550, 500, 200, 50), "Сделали заказ"))
            {
                PlayerPrefs.SetInt($"{PlayerPrefs.GetInt("RunID", 0)}_{"Chapter2OliviaNecklace"}", 1);
            }
            if (GUI.Button(new Rect(550, 550, 200, 50), "Провалили заказ"))
            {
                PlayerPrefs.SetInt($"{PlayerPrefs.GetInt("RunID", 0)}_{"Chapter2OliviaNecklace"}", 3);
            }
        }

        if (GUI.Button(new Rect(750, 450, 200, 50), "Бандиты"))
        {
            customerSpawner = !customerSpawner;
        }
        if (customerSpawner)
        {
            // The bag choice and the bandits order use separate keys, Chapter2Bag and
            // Chapter2Bandits, with the same 1 and 3 pattern.
            if (GUI.Button(new Rect(750, 500, 200, 50), "Взяли мешок"))
            {
                PlayerPrefs.SetInt($"{PlayerPrefs.GetInt("RunID", 0)}_{"Chapter2Bag"}", 1);
            }
            if (GUI.Button(new Rect(750, 550, 200, 50), "Отказались брать"))
            {
                PlayerPrefs.SetInt($"{PlayerPrefs.GetInt("RunID", 0)}_{"Chapter2Bag"}", 3);
            }
            if (GUI.Button(new Rect(750, 600, 200, 50), "Сделали заказ"))
            {
                PlayerPrefs.SetInt($"{PlayerPrefs.GetInt("RunID", 0)}_{"Chapter2Bandits"}", 1);
            }
            if (GUI.Button(new Rect(750, 650, 200, 50), "Провалили заказ"))
            {
                PlayerPrefs.SetInt($"{PlayerPrefs.GetInt("RunID", 0)}_{"Chapter2Bandits"}", 3);
            }
        }

        if (GUI.Button(new Rect(950, 450, 300, 50), "Загрузить ярмарку"))
        {
            // Loads the scene by name; Unity needs Fair2 in the build settings for this call to
            // succeed.
            SceneManager.LoadScene("Fair2");
        }
    }
}
