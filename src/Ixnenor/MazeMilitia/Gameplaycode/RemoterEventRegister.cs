/*
 * Connects a player's remote-bomb weapon to player, round and input events, and keeps its
 * first-person (remoter) and third-person (remoterThirdPerson) views in step. Start subscribes
 * only the local player's active view, chosen by isFPS, and OnDestroy removes the same handlers.
 * Placement, respawn, death and round-end events reach whichever view is active. After each
 * placement, the usage count is copied across so both views report the same number.
 */
using UnityEngine;
using torrelio.ui.mazemilitia;
using node;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// The remoter and remoterThirdPerson fields may each be unset; every handler checks before
    /// using them.
    /// </summary>
    public class RemoterEventRegister : WeaponEventsRegister
    {
        public remoter remoter;
        public remoterThirdPerson remoterThirdPerson;
        public PlayerManager player;
        public bool isFPS;
        public RemoterEventRegister()
        { }

       public  override void Awake()
        {
            base.Awake();
            // Sets the shared usage limit before Start runs; Start then gives the active view its
            // own limit.
            weaponCommonProperties.usageLimit = torrelio.ui.mazemilitia.MainMenuManager.Instance.remoterUsageLimit;
        }

        /// <summary>
        /// Inverts the flag: avyo true turns auto-shoot off, false turns it on; nothing happens
        /// without a player.
        /// </summary>
        public void HaveMaroVaroAvyo(bool avyo)
        {
            if (player)
            {
                player.SwitchOnAutoShoot(!avyo);
            }
        }
        void Start()
        {
            if (player != null)
            {
                player.playerDied += OnPlayerDied;
                player.playerRespawned += OnPlayerRespawned;

                // Round-end is subscribed for every player, but weapon events below are wired only
                // for the local one.
                if (GameManager.Instance)
                {
                    GameManager.Instance.roundLimitReached += OnRoundLimitReached;
                }

                if (player.playerId.IsLocalPlayer())
                {
                    if (isFPS)
                    {
                        if (remoter)
                        {
                            if (remoterThirdPerson != null)
                            {
                                // Cross-wires bomb sync so the first-person view's updates reach
                                // the third-person listener.
                                remoter.syncRemoteBombs += remoterThirdPerson.OnSyncRemoteBombsListener;
                            }

                            remoter.remoterPlaced += OnRemoterPlaced;
                            remoter.usableCountUsed += OnUsableCountUsed;
                            // The first-person view takes remoterApplicableUsageLimit, while the
                            // third-person view below takes remoterUsageLimit.
                            remoter.usageLimit = MainMenuManager.Instance.remoterApplicableUsageLimit;
                        }

                        // Fire input is hooked only in first-person mode; third-person has no
                        // input binding here.
                        player.inputTrigger.remoterFire += RemoterFodoBhai;
                    }

                    else
                    {
                        if (remoterThirdPerson != null)
                        {
                            if (remoter != null)
                            {
                                remoterThirdPerson.syncRemoteBombs += remoter.OnSyncRemoteBombsListener;
                            }

                            remoterThirdPerson.remoterPlaced += OnRemoterPlaced;
                            remoterThirdPerson.usableCountUsed += OnUsableCountUsed;
                            remoterThirdPerson.usageLimit = MainMenuManager.Instance.remoterUsageLimit;
                        }
                    }   
                }
            }
        }

        void OnDestroy()
        {
            if (player != null)
            {
                player.playerDied -= OnPlayerDied;
                player.playerRespawned -= OnPlayerRespawned;


                if (GameManager.Instance)
                {
                    GameManager.Instance.roundLimitReached -= OnRoundLimitReached;
                }

                // Mirrors Start branch for branch, so isFPS must keep the value it had in Start or
                // handlers stay attached.
                if (player.playerId.IsLocalPlayer())
                {
                    if (isFPS)
                    {
                        if (remoter)
                        {
                            if (remoterThirdPerson)
                            {
                               remoter.syncRemoteBombs -= remoterThirdPerson.OnSyncRemoteBombsListener;
                            }

                            remoter.remoterPlaced -= OnRemoterPlaced;
                            remoter.usableCountUsed -= OnUsableCountUsed;
                        }
                        player.inputTrigger.remoterFire -= RemoterFodoBhai;
                    }

                    else
                    {
                        if (remoterThirdPerson)
                        {
                            if (remoter)
                            {
                                remoterThirdPerson.syncRemoteBombs -= remoter.OnSyncRemoteBombsListener;
                            }
                            remoterThirdPerson.remoterPlaced -= OnRemoterPlaced;
                            remoterThirdPerson.usableCountUsed -= OnUsableCountUsed;
                        }
                    }
                }
            }
        }

        void OnRemoterPlaced()
        {
            MainMenuManager.Instance.OnNonLauncherWeaponFired(gameObject.name);

            MainMenuManager.Instance.inGamePlayui.gunStatus.GunStatusClicked();

            // Placing a bomb shows the fire button, and RemoterFutyo hides it again.
            MainMenuManager.Instance.inGamePlayui.remoterFireButton.gameObject.SetActive(true);

            // Copies the count from the active view to the other one: with isFPS and
            // remoter.usageCount at 2, remoterThirdPerson.usageCount becomes 2.
            if (remoter && remoterThirdPerson)
            {
                if (isFPS)
                {
                    remoterThirdPerson.usageCount = remoter.usageCount;
                }

                else
                {
                    remoter.usageCount = remoterThirdPerson.usageCount;
                }
            }
        }

        void RemoterFodoBhai()
        {
            // Only the first-person view is fired from input; in third-person mode this does
            // nothing.
            if (isFPS && remoter)
            {
                remoter.fire();
            }
        }

        public void RemoterFutyo()
        {
            // Only the local player's UI is touched, so remote players calling this change no
            // buttons.
            if (player && player.playerId.IsLocalPlayer())
            {
                MainMenuManager.Instance.inGamePlayui.remoterFireButton.gameObject.SetActive(false);

                MainMenuManager.Instance.HideRemoter();
            }
        }

        void OnUsableCountUsed()
        {
            if (MainMenuManager.Instance != null)
            {
            }
        }

        void OnPlayerRespawned()
        {
            // When isFPS is true but remoter is unset, the else-if falls through to the
            // third-person view.
            if (isFPS && remoter)
            {
                remoter.OnPlayerRespawned();
                // Restores the first-person limit after the view's own respawn handling.
                remoter.usageLimit = MainMenuManager.Instance.remoterApplicableUsageLimit;
            }

            else if (remoterThirdPerson)
            {
                remoterThirdPerson.OnPlayerRespawned();
            }
        }

        void OnRoundLimitReached()
        {
            if (isFPS && remoter)
            {
                remoter.OnRoundLimitCompleted();
            }

            else if (remoterThirdPerson)
            {
                remoterThirdPerson.OnRoundLimitCompleted();
            }
        }

        /// <summary>
        /// Death runs the same OnPlayerRespawned reset on the active view, but unlike respawn it
        /// does not restore usageLimit.
        /// </summary>
        void OnPlayerDied()
        {
            if (isFPS && remoter)
            {
                remoter.OnPlayerRespawned();
            }

            else if (remoterThirdPerson)
            {
                remoterThirdPerson.OnPlayerRespawned();
            }
        }
    }
}
