/*
 * Reward chest actor that switches its interaction colliders on and off and plays Animator states
 * by name. The overload that takes a callback starts a coroutine that waits for layer 0 to enter
 * and then leave the named state. It keeps Animating true for that span and then invokes the
 * callback once.
 */
using System;
using System.Collections;
using UnityEngine;
namespace Calnorex.Game.Combat
{
    public class RewardChestView : Actor
    {
        public GameObject CollidersContainer;
        public Animator Animator;
        private bool interactionEnabled;
        private Action onAnimationEnd;
        private Coroutine animationEndRoutine;
        public override bool RequiresContext
        {
            get
            {
                return false;
            }
        }
        public bool Animating { get; private set; }
        public bool InteractionEnabled
        {
            get
            {
                return interactionEnabled;
            }
            set
            {
                interactionEnabled = value;
                // Deactivating the container disables its child colliders, so the chest stops
                // receiving interaction.
                CollidersContainer.SetActive(interactionEnabled);
            }
        }
        protected override void Init()
        {
            base.Init();
            InteractionEnabled = true;
        }
        /// <summary>
        /// Sets the local position, but GetPosition returns the world position, so the two agree
        /// only when the parent adds no transform.
        /// </summary>
        public void SetPosition(Vector3 position)
        {
            transform.localPosition = position;
        }
        public Vector3 GetPosition()
        {
            return transform.position;
        }
        public void PlayAnimation(string animationName, Action onAnimationEnd)
        {
            this.onAnimationEnd = onAnimationEnd;
            // Stopping the earlier wait means only the latest callback can fire; the replaced one
            // is never called.
            if (animationEndRoutine != null)
            {
                StopCoroutine(animationEndRoutine);
            }
            animationEndRoutine = StartCoroutine(TestAnimationEnd(animationName));
            PlayAnimation(animationName);
        }
        public void PlayAnimation(string animationName)
        {
            Animator.Play(animationName);
        }
        private IEnumerator TestAnimationEnd(string animationName)
        {
            Animating = true;
            // Play takes effect on a later Animator update, so waiting for entry first keeps the
            // exit loop from ending at once.
            while (!Animator.GetCurrentAnimatorStateInfo(0).IsName(animationName))
            {
                yield return null;
            }
            while (Animator.GetCurrentAnimatorStateInfo(0).IsName(animationName))
            {
                yield return null;
            }
            Animating = false;
            if(onAnimationEnd != null)
            {
                onAnimationEnd();
                onAnimationEnd = null;
            }
        }
    }
}
