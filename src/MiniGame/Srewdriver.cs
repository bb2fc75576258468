/*
 * Stretches a UI head element from this object's starting point to its current position, like a
 * rubber band. Start records the origin and the original width. Each Update then lays the head
 * along the offset, turns both objects the same way and narrows this object as the offset grows.
 */
using UnityEngine;

namespace MiniGame
{
    public class Srewdriver : MonoBehaviour
    {
        [SerializeField]
        private RectTransform head;
        private Vector3 initialPosition;
        private float initialWidth;

        [SerializeField]
        private AnimationCurve sizeOverDistance = AnimationCurve.Linear(0, 1, 50, 0.2f);

        private void Start()
        {
            initialPosition = transform.position;
            initialWidth = (transform as RectTransform).sizeDelta.x;
            if (head)
            {
                head.position = transform.position;
            }
        }

        private void Update()
        {
            if (head == null)
            {
                return;
            }

            Vector3 diff = transform.position - initialPosition;
            diff.z = 0;

            RectTransform selfTranform = transform as RectTransform;

            var distance = diff.magnitude;

            head.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, distance);

            // Turns the head so its right axis follows the offset direction, after its width was
            // set to the offset length.
            head.transform.rotation = head.transform.rotation * Quaternion.FromToRotation(head.transform.right, diff.normalized);
            selfTranform.sizeDelta = new Vector2(initialWidth * sizeOverDistance.Evaluate(distance), selfTranform.sizeDelta.y);
            selfTranform.transform.rotation = head.transform.rotation;
        }
    }
}
