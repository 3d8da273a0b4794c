/*
 * Serializable friend record: names, avatar URL and loaded texture, and last cleared level, which
 * starts at 1.
 */
using System;
using UnityEngine;

namespace Fentaza.Dreamscapes
{
    [Serializable]
    public class FriendInfo 
    {
        public string firstName;
        public string displayName;
        public string avatarUrl;
        public Texture2D avatarTexture;
        public long lastClearedLevel = 1;
    }
}
