/*
 * Component that registers its game object under a string tag in a static registry shared by every
 * Tag. Registration happens in Start. Removal happens in OnDestroy or Delete, and a tag's list is
 * dropped once it is empty. Static lookups return either the first registered object or the count
 * for a tag.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuestSystem
{
    public class Tag : MonoBehaviour
    {
        /// <summary>
        /// Each list keeps Start order, so GetObjectByTag returns the earliest-started object that
        /// is still registered.
        /// </summary>
        static Dictionary<string, List<Tag>> tags = new Dictionary<string, List<Tag>>();

        [SerializeField] string objectTag;

        public string ObjectTag { get { return objectTag; } }

        private void Start()
        {
            List<Tag> tagsValue = null;

            if (!tags.TryGetValue(objectTag, out tagsValue)) {
                tagsValue = new List<Tag>();
                tags.Add(objectTag, tagsValue);
            }

            tagsValue.Add(this);
        }

        private void OnDestroy()
        {
            RemoveFromTagsList();
        }

        void RemoveFromTagsList()
        {
            List<Tag> tagsValue = null;

            // A missing key makes a second removal do nothing. Delete removes the entry at once,
            // and the OnDestroy that follows Unity's deferred Destroy finds it already gone.
            if (!tags.TryGetValue(objectTag, out tagsValue)) {
                return;
            }

            if(tagsValue != null) {
                tagsValue.Remove(this);
                if(tagsValue.Count == 0) {
                    tags.Remove(objectTag);
                }
            }
        }

        public static GameObject GetObjectByTag(string tag)
        {
            List<Tag> tagsValue = null;

            if (!tags.TryGetValue(tag, out tagsValue)) {
                return null;
            }

            if (tagsValue.Count == 0) {
                return null;
            }

            return tagsValue[0].gameObject;
        }

        public static int GetObjectsWithTagCount(string tag)
        {
            List<Tag> tagsValue = null;

            if (!tags.TryGetValue(tag, out tagsValue)) {
                return 0;
            }

            return tagsValue.Count;
        }

        public void Delete()
        {
            Destroy(this);
            RemoveFromTagsList();
        }
    }
}
