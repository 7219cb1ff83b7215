/*
 * Holds one Entry per calendar day, which Almanac reads by day index: icon, gate variable,
 * dialogue to run, forced flag, bubble text and a point string.
 */
using UnityEngine;
using System;

public class AlmanacData : ScriptableObject {
    [Serializable]
    public class Entry {
        public enum Gfx {
            Empty,
            Match,
            Party,
            Tournament,
        }
        public Gfx Icon = Gfx.Empty;
        public string Dialogue = "Act1";
        public bool Force = true;
        public string Name = "Name";
        public string Description = "Desc";
        public string ShowOnlyOnVar = string.Empty;
        public string QPString = string.Empty;
    }
    public Entry[] entries;
}
