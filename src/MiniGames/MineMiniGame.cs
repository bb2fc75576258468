/*
 * Runs a timed mini game in which the player pushes a knob away from its center to fill a progress
 * bar, scored against the direction of a spinning arrow. StartGame launches two coroutines. One
 * spins the arrow and scores progress each frame, and the other keeps rerolling the arrow's spin
 * direction and speed. Success, failure when the timer runs out, and cancellation each fire their
 * event and then go through EndMiniGame. EndMiniGame restores the UI and input and destroys the
 * object, which ends both coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MiniGames
{
    public class MineMiniGame : MonoBehaviour, IMiniGame
    {
        [SerializeField]
        private UnityEngine.Events.UnityEvent onFailure;
        [SerializeField]
        private UnityEngine.Events.UnityEvent onSuccess;
        [SerializeField]
        private UnityEngine.Events.UnityEvent onCancel;
        [SerializeField]
        private Slider timeSlider;
        [SerializeField]
        private Slider progressSlider;
        [SerializeField]
        private RectTransform knob;
        [SerializeField]
        private RectTransform arrow;
        [SerializeField]
        private float destroyDelay = 3;
        [SerializeField]
        private float speed = 10;
        /// <summary>
        /// Degrees per second around the z axis, with the sign giving direction; UpdateArrowSpeed
        /// rewrites it and it is not serialized.
        /// </summary>
        private float arrowSpeed = 10;
        [SerializeField]
        private float minChangeSpeedDelay = 1;
        [SerializeField]
        private float maxChangeSpeedDelay = 3;
        [SerializeField]
        private float minSpeed = 40;
        [SerializeField]
        private float maxSpeed = 120;
        [SerializeField]
        private float shiftThreshold = 10;
        [SerializeField]
        private float initialDelay = 2;
        /// <summary>
        /// Maps the knob-arrow dot product to a progress multiplier. By default, 0 gives 2, 0.15
        /// gives 1 and 0.3 gives 0, so a knob at right angles to the arrow fills fastest.
        /// </summary>
        [SerializeField]
        private AnimationCurve growScaleOwerDotProduct = AnimationCurve.Linear(0, 2, 0.3f, 0);

        /// <summary>
        /// Static, so all instances share one lookup; the Unity null check makes the getter search
        /// again after the found object is destroyed.
        /// </summary>
        private static FPController controller;

        public UnityEngine.Events.UnityEvent OnFailure
        {
            get
            {
                return onFailure;
            }
        }

        public UnityEngine.Events.UnityEvent OnSuccess
        {
            get
            {
                return onSuccess;
            }
        }

        public UnityEngine.Events.UnityEvent OnCancel
        {
            get
            {
                return onCancel;
            }
        }

        private FPController Controller
        {
            get
            {
                if (controller == null)
                {
                    controller = FindObjectOfType<FPController>();
                }

                return controller;
            }
        }

        public void StartGame()
        {
            // Clears coroutines from any earlier run, so calling StartGame twice does not run two
            // game loops.
            StopAllCoroutines();
            StartCoroutine(UpdateGame());
            StartCoroutine(UpdateArrowSpeed());
        }

        public void CancelGame()
        {
            OnCancel.Invoke();
            EndMiniGame();
        }

        private IEnumerator UpdateArrowSpeed()
        {
            while(true)
            {
                // Half the time the arrow turns the other way.
                var sign = Random.Range(0, 100) < 50 ? -1 : 1;
                arrowSpeed = sign * Random.Range(minSpeed, maxSpeed);
                // Holds the new speed for a random time between the two delays.
                yield return new WaitForSeconds(Random.Range(minChangeSpeedDelay, maxChangeSpeedDelay));
            }
        }

        private IEnumerator UpdateGame()
        {
            Singleton<UIManager>.Instance.IsVisible = false;
            EventManager.Instance.FreezeInput(true);
            // Neither the timer nor the arrow moves during this initial delay.
            yield return new WaitForSeconds(initialDelay);
            while (true)
            {
                timeSlider.value -= Time.deltaTime;

                // The slider keeps its value inside its range, so with a minimum of 0 the
                // countdown stops exactly at 0 and this check is met.
                if (Mathf.Approximately(timeSlider.value, 0))
                {
                    OnFailure.Invoke();
                    EndMiniGame();
                    yield break;
                }

                arrow.transform.Rotate(Vector3.forward, arrowSpeed * Time.deltaTime);

                var knobParent = knob.parent as RectTransform;

                Vector3 difference = knob.position - knobParent.position;

                // While the knob stays near its center, this frame adds no progress, though the
                // timer and the arrow keep going.
                if (shiftThreshold >= difference.magnitude)
                {
                    yield return null;
                    continue;
                }

                var normalizedDifference = difference.normalized;

                var dotProduct = Vector3.Dot(normalizedDifference, arrow.right);
                var scaler = growScaleOwerDotProduct.Evaluate(dotProduct);

                // Example: a multiplier of 2, speed 10 and a 1/30 s frame add about 0.67.
                progressSlider.value += scaler * speed * Time.deltaTime;
                if (Mathf.Approximately(progressSlider.value, progressSlider.maxValue))
                {
                    OnSuccess.Invoke();
                    // After success the object and the speed coroutine stay alive for destroyDelay
                    // before cleanup.
                    yield return new WaitForSeconds(destroyDelay);
                    EndMiniGame();
                    yield break;
                }

                yield return null;
            }
        }

        private void EndMiniGame()
        {
            EventManager.Instance.FreezeInput(false);
            Singleton<UIManager>.Instance.IsVisible = true;
            Destroy(gameObject);
        }
    }
}
