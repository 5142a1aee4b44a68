/*
 * Serializable promotion data set in the Inspector: a version and a list of items, each with name,
 * description, call-to-action text, URL and an image given either as a base64 string or as a
 * texture asset. PromotionManager uses it as its default context and reads each item's Texture
 * when rotating icons.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace TelneDor.Services.Promotion
{
    [Serializable]
    public class PromotionContext
    {
        [SerializeField]
        private int version;
        [SerializeField]
        private List<PromotionItemIcon> items;

        public int Version
        {
            get { return version; }
        }

        public List<PromotionItemIcon> Items
        {
            get { return items; }
        }

        /// <summary>
        /// A missing list or an out-of-range index returns null instead of throwing, e.g. with
        /// three items both index 3 and index -1 give null.
        /// </summary>
        public PromotionItemIcon this[int index]
        {
            get
            {
                if (items == null)
                    return null;

                if (index >= 0 && index < items.Count)
                    return items[index];
               
                return null;
            }
        }

        public int Count
        {
            // A null list counts as 0, so callers can guard on Count alone.
            get { return items == null ? 0 : items.Count; }
        }
    }

    [Serializable]
    public class PromotionItemIcon
    {

        [SerializeField]
        private string name;
        [SerializeField]
        private string description;
        [SerializeField]
        private string callAction;
        [SerializeField]
        private string url;
        [SerializeField][HideInInspector]
        private string textureBytes;
        [SerializeField]
        private Texture2D texture;

        public string Name
        {
            get { return name; }
        }

        public string Url
        {
            get { return url; }
        }

        public string Description
        {
            get { return description; }
        }

        public string CallToAction
        {
            get { return callAction; }
        }

        public string TextureBytes
        {
            get
            {
                return textureBytes;
            }
            set
            {
                textureBytes = value;
            }
        }

        /// <summary>
        /// Each read with textureBytes set builds a new texture; when textureBytes is empty or
        /// LoadImage fails, the serialized texture is returned instead.
        /// </summary>
        public Texture2D Texture
        {
            get
            {
                Texture2D t = null;
                if (!string.IsNullOrEmpty(textureBytes))
                {
                    // 72 by 72 is only a starting size; LoadImage resizes the texture to the
                    // decoded image.
                    t = new Texture2D(72, 72);
                    // The prefix is stripped and written back into the field, so later reads skip
                    // it; FromBase64String throws FormatException on text that is not valid
                    // base64.
                    textureBytes = textureBytes.Replace("data:image/png;base64,", string.Empty);

                    var bytes = System.Convert.FromBase64String(textureBytes);
                    if (t.LoadImage(bytes))
                    {
                        return t;
                    }
                }
                return texture;
            }
        }
    }
}
