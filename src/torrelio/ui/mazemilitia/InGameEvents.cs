/*
 * Shows in-game event banners, such as kill streaks and special kills, one at a time. Each trigger
 * appends a name to eventList and asks InPlayEventEnable to show the head of the list. While a
 * banner is on screen, eventEnable blocks this, and the name waits in the queue. A banner loads
 * the sprite "UI/<name>", rotates in over 0.5 s, holds for 1.8 s and then moves away.
 * ResetAnimations then restores its pose, clears the flag and shows the next queued name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Ixnenor.MazeMilitia.Gameplaycode;

namespace torrelio.ui.mazemilitia
{
    public class InGameEvents : MonoBehaviour
    {
        public static InGameEvents Instance;
        public GameObject inGamePlayEvents;
        public Image inGamePlayEventImage;
        /// <summary>
        /// True from the moment a banner starts until ResetAnimations runs; it gates
        /// InPlayEventEnable.
        /// </summary>
        private bool eventEnable;
        private int eventKill;

        public List<string> eventList = new List<string>();

        /// <summary>
        /// Setting this maps a streak count to a banner. Values 2 to 11 enqueue a name, so setting
        /// 3 enqueues "Triple Kill". Any other value, such as 0, 1 or 12, is only stored.
        /// </summary>
        public int EventKill
        {
            get
            {
                return eventKill;
            }

            set
            {
                eventKill = value;
                switch (eventKill)
                {
                    case 2:
                        eventList.Add("Double Kill");
                        // The head of the queue is passed, not the new name, so earlier queued
                        // events are shown first.
                        InPlayEventEnable(eventList[0]);
                        break;
                    case 3:
                        eventList.Add("Triple Kill");
                        InPlayEventEnable(eventList[0]);
                        break;
                    case 4:
                        eventList.Add("Multi Kill");
                        InPlayEventEnable(eventList[0]);
                        break;
                    case 5:
                        eventList.Add("Ultra Kill");
                        InPlayEventEnable(eventList[0]);
                        break;
                    case 6:
                        eventList.Add("Killing Spree");
                        InPlayEventEnable(eventList[0]);
                        break;
                    case 7:
                        eventList.Add("Blood Thirsty");
                        InPlayEventEnable(eventList[0]);
                        break;
                    case 8:
                        eventList.Add("Rampage");
                        InPlayEventEnable(eventList[0]);
                        break;
                    case 9:
                        eventList.Add("Dominating");
                        InPlayEventEnable(eventList[0]);
                        break;
                    case 10:
                        eventList.Add("Unstoppable");
                        InPlayEventEnable(eventList[0]);
                        break;
                    case 11:
                        eventList.Add("GodLike");
                        InPlayEventEnable(eventList[0]);
                        break;
                }
            }
        }

        private void Awake()
        {
            // Only the first instance to wake becomes Instance.
            if (Instance == null)
            {
                Instance = this;
            }
        }

        public void ResetAllValues()
        {
            eventList.Clear();
            // 0 matches no case, so this only resets the count.
            EventKill = 0;
        }

        public void FirstBloodEventCall()
        {
            eventList.Add("First Blood");
            InPlayEventEnable(eventList[0]);
        }

        public void GrenadeKillEventCall()
        {
            eventList.Add("Grenade Kill");
            InPlayEventEnable(eventList[0]);
        }

        public void RemoterKillEventCall()
        {
            eventList.Add("Remoter Kill");
            InPlayEventEnable(eventList[0]);
        }



        public void LongShotEventCall()
        {
            eventList.Add("LongShot");
            InPlayEventEnable(eventList[0]);
        }

        public void RevengeEventCall()
        {
            eventList.Add("Revenge");
            InPlayEventEnable(eventList[0]);
        }

        public void SurvivorEventCall()
        {
            eventList.Add("Survivor");
            InPlayEventEnable(eventList[0]);
        }

        public void MeleeKilleEventCall()
        {
            eventList.Add("Melee Kill");
            InPlayEventEnable(eventList[0]);
        }

        private void InPlayEventEnable(string _eventName)
        {
            // When a banner is already showing, nothing happens, and the name stays queued for
            // ResetAnimations.
            if (!eventEnable)
            {
                eventEnable = true;
                // The parameter is always the current head, so removing index 0 takes exactly the
                // event being shown off the queue.
                eventList.RemoveAt(0);
                // The sprite path is built from the event name, for example "UI/Double Kill".
                MainMenuManager.Instance.LoadSprite(inGamePlayEventImage, "UI/" + _eventName);
                inGamePlayEventImage.transform.GetChild(0).GetComponent<Text>().text = _eventName.ToUpper();
                StartRotationAnimation();

            }

        }



        private void StartRotationAnimation()
        {
            // setOnStart activates the banner when the tween begins and rotates the image by -130
            // over the same 0.5 s; completion moves on to the exit movement.
            LeanTween.rotateLocal(inGamePlayEvents, new Vector3(0, 0, 130), 0.5f).setEase(LeanTweenType.easeInSine).setOnStart(
                () =>
                {
                    inGamePlayEvents.SetActive(true);
                    LeanTween.rotateLocal(inGamePlayEventImage.gameObject, new Vector3(0, 0, -130), 0.5f).setEase(LeanTweenType.easeInSine);
                }).setOnComplete(() =>
                {
                    StartMovementAnimation();
                });
        }

        private void StartMovementAnimation()
        {
            // The 1.8 s delay is how long the banner stays up before moving to (50, 100); on
            // completion it is hidden, its sprite unloaded and the pose reset.
            LeanTween.moveLocal(inGamePlayEvents, new Vector3(50, 100, 0), 0.5f).setEase(LeanTweenType.easeOutBack).setDelay(1.8f).setOnComplete(
                () =>
                {
                    inGamePlayEvents.SetActive(false);
                    MainMenuManager.Instance.UnloadResourceImage(inGamePlayEventImage);
                    ResetAnimations();
                });
        }

        private void ResetAnimations()
        {
            inGamePlayEvents.transform.localEulerAngles = Constants.vector3Zero;
            inGamePlayEventImage.transform.localEulerAngles = Constants.vector3Zero;
            // The starting position that the next banner animates from.
            inGamePlayEvents.transform.localPosition = new Vector3(50, -50, 0);

            // The flag is cleared before the queue check, so the following InPlayEventEnable call
            // is not blocked.
            eventEnable = false;

            if (eventList.Count > 0)
            {
                InPlayEventEnable(eventList[0]);

            }
        }

    }
}
