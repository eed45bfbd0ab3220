/*
 * Decides what happens when a dialogue ends, and also holds helpers that load a scene or a
 * follow-up dialogue, spawn characters, find characters by tag, and load or save the manager
 * through SaloHelper. DialogueDequeue is the hub. It plays the first queued dialogue, or, when the
 * queue is empty, chooses between a mine follow-up dialogue and turning the game interface back
 * on. That choice depends on the open menu, the active scene and the last one or two dialogues
 * shown.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Sirenix.Serialization;
using Steamworks;



    public partial class DialogueManager : Singleton<DialogueManager>, ISaloObject
    {
        /// <summary>
        /// Paths of dialogues waiting to be played; DialogueDequeue reads its first entry.
        /// </summary>
        [SerializeField]
		List<string> dialogueQueue = new List<string>();
		/// <summary>
		/// The ES3NonSerializable attribute keeps this list out of Easy Save serialization.
		/// </summary>
		[ES3NonSerializable]
		public List<Portrait> portraitsList = new List<Portrait>();

        private void Reloading()
        {
            SceneManager.LoadScene("Tutorial");
        }

        IEnumerator SpawnFinley()                       //загрузка диалога с учеником
        {
            // Waits until the end of the current frame, after that frame's rendering, before
            // spawning.
            yield return new WaitForEndOfFrame();
            SpawnHandler.Instance.SpawnHeadman(57, 6.75f, 3.5f);
        }

        IEnumerator SpawnOlivia()                       //загрузка диалога с учеником
        {
            yield return new WaitForEndOfFrame();
            SpawnHandler.Instance.SpawnHeadman(58, 6.75f, 4.25f);
        }

        void FairEnd()
        {
            LoadDialogue("Dialogues/FairEnd", true, false);
        }

        /// <summary>
        /// Each object with the tag whose MidgetScript reports the given int type is passed
        /// SetReturning(0); every tagged object must carry a MidgetScript, since the component is
        /// used without a null test here.
        /// </summary>
        void SetReturning(string tag, int type)
        {
            GameObject[] characters = GameObject.FindGameObjectsWithTag(tag);
            foreach (GameObject character in characters)
            {
                if (character.GetComponent<MidgetScript>().GetType() == type)
                {
                    character.GetComponent<MidgetScript>().SetReturning(0);
                }
            }
        }

        /// <summary>
        /// Returns the MidgetScript of the first tagged object whose type matches, skipping objects
        /// that have none; returns null when nothing matches.
        /// </summary>
        MidgetScript FindCharacter(string tag, int type)
        {
            GameObject[] characters = GameObject.FindGameObjectsWithTag(tag);
            foreach (GameObject character in characters)
            {
                if (character.GetComponent<MidgetScript>() != null && character.GetComponent<MidgetScript>().GetType() == type)
                {
                    return character.GetComponent<MidgetScript>();
                }
            }

            return null;
        }

        /// <summary>
        /// Looks only at the first object Unity finds with the tag; returns null when no such
        /// object exists, otherwise whatever GetComponent gives.
        /// </summary>
        NPCScript FindCharacter(string tag)
        {
            GameObject character = GameObject.FindGameObjectWithTag(tag);

            if (character != null)
            {
                return character.GetComponent<NPCScript>();
            }

            return null;
        }

        public void DialogueDequeue()
        {
            // Only the head entry is loaded; the list itself is left unchanged in this method.
            if (dialogueQueue.Count > 0)
            {
                LoadDialogue(dialogueQueue[0], true, false);
            }
            else
            {
                // While a decision-choice or complex-order menu is open, none of the branches
                // below run and the interface is not reactivated.
                if (!GameHandler.Instance.menuOpen || (GameHandler.Instance.menuType != GameHandler.BuildTypes.DECISIONCHOICE && GameHandler.Instance.menuType != GameHandler.BuildTypes.COMPLEXORDER))
                {
                    // The mine follow-up is checked before the Fair scene test, and quest 53 is
                    // incremented before its dialogue loads.
                    if (GameHandler.Instance.HasRoomUnderground() && QuestsHandler.Instance.QuestExists(53))
                    {
                        QuestsHandler.Instance.QuestIncrement(53, 1);
                        LoadDialogue("Dialogues/StartingDialogueMine2", true, false);
                    }
                    else if (SceneManager.GetActiveScene().name.Contains("Fair"))
                    {
                        // In a Fair scene the interface returns unless the last dialogue path
                        // contains one of these names or order-refusal paths.
                        if (!LastShownDialogue().Contains("Finley") && !LastShownDialogue().Contains("Arthur") && !LastShownDialogue().Contains("Olivia") && !LastShownDialogue().Contains("NoApprentice") && !LastShownDialogue().Contains("BaronFirst") && !LastShownDialogue().Contains("Dialogues/Chapter2Fair/Orders/2/OrderRefuse") && !LastShownDialogue().Contains("Dialogues/Chapter2Fair/Orders/1/OrderRefuse"))
                        {
                            InterfaceHandler.Instance.ActivateUI(true);
                        }
                    }
                    else if (!LastShownDialogue().Contains("RefuseTruth") && !LastShownDialogue().Contains("Left") && !LastShownDialogue().Contains("Blizzard/BadResult") && !LastShownDialogue().Contains("Chapter2/Jean") && (!LastShownDialogue().Contains("Dialogues/Sidequests/SirPhilipp/ThirdFinished") || !PrelastShownDialogue().Contains("Dialogues/Sidequests/SirPhilipp/SecondStartingDialogue")))
                    {
                        // Outside Fair scenes a different list blocks the interface. The third
                        // SirPhilipp dialogue blocks it only when the dialogue shown before it was
                        // the second starting one, because both tests must hold for that clause to
                        // be false.
                        InterfaceHandler.Instance.ActivateUI(true);
                    }
                }
            }
        }

        public bool Load(SaloHelper reader)
        {
            // The default component load runs first, and its result is returned even though the
            // dialogues list is read after it.
            bool basic = reader.DefaultLoadComponent();

            reader.ReadSaloListField("dialogues", ref dialogues);

            return basic;
        }

        public void Initialize(SaloHelper reader)
        {
            // father is read with GetSaloField, while daughter and trader use plain GetField.
            reader.GetSaloField("father", ref father);
            reader.GetField("daughter", ref daughter);
            reader.GetField("trader", ref trader);
        }

        /// <summary>
        /// The parameterless initialization has no work to do.
        /// </summary>
        public void Initialize()
        {
            
        }

        public void Save(SaloHelper writer)
        {
            // Only the default component save runs; no fields are written by hand here.
            writer.DefaultSaveComponent();
        }
    }
