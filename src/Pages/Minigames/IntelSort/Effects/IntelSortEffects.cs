/*
 * Gives callers one entry point for the minigame's visual effects. Callers set a GameState, and
 * the MonsterLove state machine calls the Enter and Exit methods that match it by name. Streak
 * keeps the fire effect on for as long as the state lasts. Damaged starts cockpit turbulence and
 * the overlay flash, then returns to Default on its own after one second. The low-time flash sits
 * outside the state machine and is forwarded straight to LowTimeEffect.
 */
using System.Collections;
using System.Collections.Generic;
using MonsterLove.StateMachine;
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Minigames.IntelSort.Effects
{
	public class IntelSortEffects : MonoBehaviour
	{
        public StreakEffect fireEffect;
        public BackgroundCockpit cockpit;
        public BackgroundOverlay backgroundOverlay;
        public LowTimeEffect lowTimeEffect;

        private StateMachine<GameState> stateMachine;

        public enum GameState
        {
            Default,
            Streak,
            Damaged
        }

        private void Awake()
        {
            // The library binds methods named State_Enter and State_Exit on this component, so
            // renaming an enum member or one of these methods breaks the link.
            stateMachine = StateMachine<GameState>.Initialize(this);
        }

        public void SetState(GameState state)
        {
            stateMachine.ChangeState(state);
        }

        public void SetTimeLow(bool isTimeLow)
        {
            lowTimeEffect.SetTimeLow(isTimeLow);
        }

        #region State Functions
        private void Default_Enter()
        {
        }

        private void Streak_Enter()
        {
            fireEffect.fireActive = true;
        }

        private void Streak_Exit()
        {
            fireEffect.fireActive = false;
        }

        /// <summary>
        /// Runs as a coroutine. Both triggers ignore repeat calls while their own run is active,
        /// and after the one-second wait the state switches back to Default.
        /// </summary>
        private IEnumerator Damaged_Enter()
        {
            cockpit.TriggerTurbulence();
            backgroundOverlay.TriggerDamage();
            yield return new WaitForSeconds(1);
            SetState(GameState.Default);
        }
        #endregion
	}
}
