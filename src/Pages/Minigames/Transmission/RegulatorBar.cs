/*
 * Models one tuner: a marker slides along x within ±MAX_OFFSET and is scored by its distance to a
 * target mark. A bar can hold links to other bars, so player moves here also shift the linked
 * bars' markers by a random multiple. Linked moves wrap around the ends, while player moves that
 * would pass an end are refused.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Pages.Minigames.Transmission
{
    public class RegulatorBar : MonoBehaviour
    {
        public const float INTERVAL = 0.5f;
        public const float MAX_OFFSET = 155;
        public const int MAX_NUMBER_OF_REGULATORS = 5;
        
        public Image Marker;
        public Image TargetMarkerPosition;

        public float DistanceToTargetMarkerPosition
        {
            get
            {
                return Mathf.Abs(TargetMarkerPosition.transform.localPosition.x - Marker.transform.localPosition.x);
            }
        }

        /// <summary>
        /// Outgoing links, null until SpawnConnection runs; bars without links move alone.
        /// </summary>
        private RegulatorBarConnections[] _listOfConnectionsFromThisBar;
        private TransmissionMinigame _minigame;

        public void SetUp(TransmissionMinigame minigame)
        {
            _minigame = minigame;
        }


        public void MoveMarker(float amountToMoveBy, bool movedByPlayer)
        {
            Vector3 pos = Marker.transform.localPosition;

            // Moving marker around
            float potentialMoveResult = (amountToMoveBy % MAX_OFFSET) + pos.x ;
            // Example: a marker at 100 moved by +80 gives 180. A linked move wraps it to -155 + 25
            // = -130, while a player move leaves the marker where it is and sends 0 to the links.
            if (potentialMoveResult >= MAX_OFFSET)
            {
                if (movedByPlayer == false)
                {
                    float remainder = potentialMoveResult - MAX_OFFSET;
                    pos.x = -MAX_OFFSET + remainder;
                    Marker.transform.localPosition = pos;
                }
                else
                {
                    amountToMoveBy = 0;
                }
                  
            }
            else if (potentialMoveResult <= -MAX_OFFSET)
            {
                if (movedByPlayer == false)
                {
                    float remainder = potentialMoveResult + MAX_OFFSET;
                    pos.x = MAX_OFFSET + remainder;
                    Marker.transform.localPosition = pos;
                }
                else
                {
                    amountToMoveBy = 0;
                }
            }
            else
            {
                pos.x = potentialMoveResult;
                Marker.transform.localPosition = pos;
            }

            // Only player moves propagate, so linked moves never chain further.
            if (movedByPlayer == true &&
                _listOfConnectionsFromThisBar != null && _listOfConnectionsFromThisBar.Length > 0)
            {
                for (int i = 0; i < _listOfConnectionsFromThisBar.Length; i++)
                {
                    _listOfConnectionsFromThisBar[i].MoveTarget(amountToMoveBy);
                }
            }
            
        }

        public void SpawnConnection(int numberOfConnections, float maxImpactValue, List<RegulatorBar> barsWeCanUse)
        {
            _listOfConnectionsFromThisBar = new RegulatorBarConnections[numberOfConnections];

            // can go minus
            int maximumChunksAvailable = (int)(maxImpactValue / INTERVAL);

            for (int i = 0; i < numberOfConnections; i++)
            {
                _listOfConnectionsFromThisBar[i] = new RegulatorBarConnections();
                _listOfConnectionsFromThisBar[i].target = barsWeCanUse[Random.Range(0, barsWeCanUse.Count)];
                // Removing each pick keeps targets distinct; numberOfConnections must not exceed
                // the list's count.
                barsWeCanUse.Remove(_listOfConnectionsFromThisBar[i].target);

                // Zero is redrawn, so every link moves its target by at least half the amount;
                // maxImpactValue must be at least INTERVAL for a non-zero value to exist.
                do
                {
                    // With maxImpactValue 2 there are 4 chunks, so multipliers range from -2 to 2
                    // in steps of 0.5.
                    _listOfConnectionsFromThisBar[i].movementMultiplier = Random.Range(-maximumChunksAvailable, maximumChunksAvailable + 1) * INTERVAL;
                }
                while (Mathf.Abs(_listOfConnectionsFromThisBar[i].movementMultiplier) < INTERVAL);
            }
        }

        public void SetToRandomStartingPosition()
        {
            // Marked as a player move, so the start offset also pushes the linked bars.
            MoveMarker(Random.Range(-MAX_OFFSET, MAX_OFFSET), true);
        }


    }

    public class RegulatorBarConnections
    {
        public RegulatorBar target;
        public float movementMultiplier;

        public void MoveTarget(float amount)
        {
            target.MoveMarker(movementMultiplier * amount, false);
        }

    }
}
