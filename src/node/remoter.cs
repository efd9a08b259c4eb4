using System;
using System.Collections.Generic;
using UnityEngine;

namespace node
{
    /// <summary>
    /// First-person view of the player's remote bombs (C4): keeps the bombs placed and detonates
    /// them. Every change of the bombs is sent through syncRemoteBombs, so the other view shows
    /// the same bombs.
    /// </summary>
    public class remoter : MonoBehaviour
    {
        /// <summary>
        /// Sends the positions of the bombs still placed (a List of Vector3).
        /// </summary>
        public Action<object> syncRemoteBombs;
        public Action remoterPlaced;
        public Action usableCountUsed;

        public int usageLimit;
        public int usageCount;

        List<Vector3> _placedBombs = new List<Vector3>();

        /// <summary>
        /// Takes the bombs of the other view.
        /// </summary>
        public void OnSyncRemoteBombsListener(object data)
        {
            _placedBombs = new List<Vector3>((List<Vector3>)data);
        }

        /// <summary>
        /// Detonates every placed bomb.
        /// </summary>
        public void fire()
        {
            DebugHelper.Log("Remote bombs detonated : " + _placedBombs.Count);
            ClearBombs();
        }

        /// <summary>
        /// A new life starts with no bombs and no uses.
        /// </summary>
        public void OnPlayerRespawned()
        {
            usageCount = 0;
            ClearBombs();
        }

        /// <summary>
        /// Bombs left when the round ends are removed.
        /// </summary>
        public void OnRoundLimitCompleted()
        {
            OnPlayerRespawned();
        }

        void ClearBombs()
        {
            _placedBombs.Clear();
            if (syncRemoteBombs != null)
            {
                syncRemoteBombs(new List<Vector3>(_placedBombs));
            }
        }
    }
}
