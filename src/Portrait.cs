/*
 * Holds a character's portrait textures, split by screen side, emotion and ill or sick state.
 * ChoosePortrait picks one at random to match a dialogue line and stores it, and GetPortrait later
 * returns that stored choice, so the two must be called in that order.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Portrait
{
    public Portrait()
    {
    }

    public string name;
    public List<Texture2D> leftPortraits;
    public List<Texture2D> rightPortraits;
    public List<Texture2D> leftHappyPortraits;
    public List<Texture2D> rightHappyPortraits;
    public List<Texture2D> leftSadPortraits;
    public List<Texture2D> rightSadPortraits;
    public List<Texture2D> leftAngryPortraits;
    public List<Texture2D> rightAngryPortraits;
    public List<Texture2D> illLeftPortraits;
    public List<Texture2D> illRightPortraits;
    public List<Texture2D> sickenLeftPortraits;
    public List<Texture2D> sickenRightPortraits;
    /// <summary>
    /// Last texture picked by ChoosePortrait; null until the first call.
    /// </summary>
    Texture2D currentPortrait;

    public Texture2D GetPortrait(Dialogue dialogue)
    {
        // Returns whatever ChoosePortrait stored last, not a fresh pick.
        return currentPortrait;
    }

    public void ChoosePortrait(Dialogue dialogue)
    {
        // Side is decided first, then ill takes priority over sicken, and both take priority over
        // emotion. Example: left set, ill clear and sicken set picks from sickenLeftPortraits.
        if (dialogue.left)
        {
            if (dialogue.ill)
            {
                // Random.Range with int bounds excludes the maximum, so a list of three yields
                // index 0, 1 or 2; an empty list makes index 0 out of range and throws.
                currentPortrait = illLeftPortraits[UnityEngine.Random.Range(0, illLeftPortraits.Count)];
            }
            else if (dialogue.sicken)
            {
                currentPortrait = sickenLeftPortraits[UnityEngine.Random.Range(0, sickenLeftPortraits.Count)];
            }
            else
                switch (dialogue.emotion)
                {
                    // An emotion outside these four cases leaves the previous portrait in place.
                    case Emotions.NONE:

                        currentPortrait = leftPortraits[UnityEngine.Random.Range(0, leftPortraits.Count)];
                        break;
                    case Emotions.HAPPY:
                        currentPortrait = leftHappyPortraits[UnityEngine.Random.Range(0, leftHappyPortraits.Count)];
                        break;
                    case Emotions.UPSET:
                        currentPortrait = leftSadPortraits[UnityEngine.Random.Range(0, leftSadPortraits.Count)];
                        break;
                    case Emotions.ANGRY:
                        currentPortrait = leftAngryPortraits[UnityEngine.Random.Range(0, leftAngryPortraits.Count)];
                        break;
                }

        }
        else
        {
            // Same selection as the left side, using the right-side lists.
            if (dialogue.ill)
            {
                currentPortrait = illRightPortraits[UnityEngine.Random.Range(0, illRightPortraits.Count)];
            }
            else if (dialogue.sicken)
            {
                currentPortrait = sickenRightPortraits[UnityEngine.Random.Range(0, sickenRightPortraits.Count)];
            }
            else
                switch (dialogue.emotion)
                {
                    case Emotions.NONE:
                        currentPortrait = rightPortraits[UnityEngine.Random.Range(0, rightPortraits.Count)];
                        break;
                    case Emotions.HAPPY:
                        currentPortrait = rightHappyPortraits[UnityEngine.Random.Range(0, rightHappyPortraits.Count)];
                        break;
                    case Emotions.UPSET:
                        currentPortrait = rightSadPortraits[UnityEngine.Random.Range(0, rightSadPortraits.Count)];
                        break;
                    case Emotions.ANGRY:
                        currentPortrait = rightAngryPortraits[UnityEngine.Random.Range(0, rightAngryPortraits.Count)];
                        break;
                }
        }
    }
}
