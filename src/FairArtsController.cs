/*
 * Runs a slideshow of art cards. SetArts gathers the cards for a given name and chapter, plus the
 * unnamed ones, into toShow in ID order, and the Move methods step currentID through that list. A
 * coroutine types each card's localized text while keeping rich-text tags intact; pressing Next
 * during typing completes the text, and a later press advances. The second-to-last card is shown
 * in the large image, and the last card hides the controls and hands its text to DialogueManager.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FairArtsController : SerializedSingleton<FairArtsController>
{
    [SerializeField]
    private int currentID;
    [SerializeField]
    private Image artImage;
    [SerializeField]
    private Image bigArtImage;
    [SerializeField]
    private Button leftButton, rightButton;
    [SerializeField]
    private TMP_Text artText;

    /// <summary>
    /// Source pool; toShow holds the subset being shown, sorted by ID.
    /// </summary>
    [SerializeField]
    public List<Art> allArts = new List<Art>();
    [SerializeField]
    public List<Art> toShow;

    /// <summary>
    /// Stops a second typing coroutine from starting while one is running.
    /// </summary>
    private bool isFilling;
    private string fillerString;
    private char currentChar;
    private string startTag, endTag;

    private Art GetArt()
    {
        // No bounds check, so currentID must stay inside toShow.
        return toShow[currentID];
    }

    public void SetArts(string _name, int _chapterID)
    {
        //добавляем выложенные картины
        foreach (Art _art in allArts)
        {
            // Contains keeps a card from being added twice when SetArts runs again.
            if (_art.name == _name && _art.IsAvailable(_chapterID) && !toShow.Contains(_art))
            {
                toShow.Add(_art);
            }
        }

        //добавляем нейтральные картины
        List<Art> arts = allArts.FindAll(x => x.name == null || x.name == string.Empty);
        // Cards with no name are shared and get added for any name, as long as they are available
        // in the chapter.
        if (arts != null)
        {
            foreach (Art _art in arts)
            {
                if (_art.IsAvailable(_chapterID) && !toShow.Contains(_art))
                {
                    toShow.Add(_art);
                }
            }
        }

        // The sort also reorders cards already in toShow. Example: cards with IDs 9 (another
        // name), 5 (matching) and 2 (unnamed) give toShow [2, 5].
        toShow = toShow.OrderBy(x => x.ID).ToList();
    }

    public void MovePrevious()
    {
        currentID--;
        // Clamped at the first card, so pressing back there redisplays card 0.
        if (currentID < 0)
        {
            currentID = 0;
        }

        SetArt(true);
    }

    public void MoveNext()
    {
        // The first press while text is still typing goes to the else branch and completes it. On
        // the big-image card a press always advances.
        if (L.G(GetArt().text).Length == artText.text.Length || currentID == toShow.Count - 2)
        {
            currentID++;
            // Example with five cards: moving to index 3 shows the big image, and moving to index
            // 4 ends the slideshow.
            if (currentID == toShow.Count - 2)
            {
                bigArtImage.gameObject.SetActive(true);
                // SetUpdate(true) lets the fade run even when Time.timeScale is 0.
                bigArtImage.DOFade(1f, 1f).SetUpdate(true);
                artImage.gameObject.SetActive(false);
                bigArtImage.sprite = GetArt().art;
                // Makes the hidden small image fully transparent at once, so its later fade-in
                // starts from 0.
                artImage.DOFade(0f, 0f).SetUpdate(true);
            }
            else if (currentID >= toShow.Count - 1)
            {
                artText.gameObject.SetActive(false);
                leftButton.gameObject.SetActive(false);
                rightButton.gameObject.SetActive(false);
                bigArtImage.gameObject.SetActive(false);
                artImage.gameObject.SetActive(true);
                artImage.DOFade(1f, 1f).SetUpdate(true);
                artImage.sprite = GetArt().art;
                // The last card's text key goes to the dialogue instead of being typed here.
                Singleton<DialogueManager>.Instance.LoadDialogue(GetArt().text, true, false);
            }
            else
            {
                SetArt();
            }
        }
        else
        {
            artText.text = L.G(GetArt().text);
            isFilling = false;
            // Stops the typing coroutine so it does not keep appending after the full text has
            // been set.
            StopAllCoroutines();
        }
    }

    public void SetArt(bool prev = false)
    {
        artImage.sprite = GetArt().art;
        if (prev)
        {
            isFilling = false;
            StopAllCoroutines();
            // Going back shows the whole text at once.
            artText.text = L.G(GetArt().text);
        }
        else
        {
            TextFiller(L.G(GetArt().text));
        }
    }

    private void TextFiller(string text)
    {
        if (!isFilling)
        {
            artText.text = string.Empty;
            isFilling = true;
            fillerString = L.G(text);
            StartCoroutine(WriteText(fillerString));
        }
    }

    /// <summary>
    /// Appends one visible character every 0.02 real seconds. At the first '&lt;' it reads the
    /// opening tag up to '&gt;', skips ahead to the next '&lt;' and reads the closing tag, then
    /// wraps each following character as opening tag + char + closing tag, so the label never holds
    /// an unclosed tag. At the next '&lt;' (the closing tag) it skips to that tag's '&gt;' and
    /// clears both tags. Example: "a&lt;b&gt;cd&lt;/b&gt;e" appends "a", "&lt;b&gt;c&lt;/b&gt;",
    /// "&lt;b&gt;d&lt;/b&gt;", then "e". It tracks one open tag at a time.
    /// </summary>
    private IEnumerator WriteText(string text)
    {
        startTag = string.Empty;
        endTag = string.Empty;
        for (int i = 0; i < text.Length; i++)
        {
            currentChar = text[i];
            if (currentChar == '<')
            {
                if (string.IsNullOrEmpty(startTag))
                {
                    int h = i;
                    for (int j = h; j < text.Length; j++)
                    {
                        startTag += text[j].ToString();
                        if (text[j] == '>')
                        {
                            h = j;
                            // i jumps to the '>', so the loop's i++ resumes at the first tagged
                            // character.
                            i = h;
                            for (int k = h; k < text.Length; k++)
                            {
                                if (text[k] == '<')
                                {
                                    break;
                                }
                                h++;
                            }
                            break;
                        }
                    }
                    for (int j = h; j < text.Length; j++)
                    {
                        endTag += text[j].ToString();
                        if (text[j] == '>')
                        {
                            break;
                        }
                    }
                }
                else
                {
                    for (int h = i; h < text.Length; h++)
                    {
                        if (text[h] == '>')
                        {
                            i = h;
                            break;
                        }
                    }

                    startTag = string.Empty;
                    endTag = string.Empty;
                }
            }
            else
            {
                artText.text += $"{startTag}{currentChar}{endTag}";
                yield return new WaitForSecondsRealtime(0.02f);
            }
        }
        // Lets TextFiller start a new run once this text is done.
        isFilling = false;
    }
}
