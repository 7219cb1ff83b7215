/*
 * Holds per-object data for one special, set in the Inspector: name, description, size flag, cost
 * and icon index, sensing counts for fruits, skulls and stars, safes to add with a placement rule,
 * silence turns, MP cost, damage and a list of effects. The enums list the allowed effect and
 * placement values. Nothing in this class reads the data, and its Unity callbacks are empty.
 */
using UnityEngine;

public class SpecialData : MonoBehaviour {
    public enum Effect {
        none,
        peekLatest,
        peekAll,
        senseGrave,
        deathRisk,
        noColor,
        clearSafes,
        noColorSelf,
        starLock,
        starLockSelf,
        control,
        senseOpponent,
        fruitColor,
        clear,
        clearSelf,
        hint0Self,
        fruitRow,
        restrict,
        poison,
        peekAllSelf,
        manyFruits
    }

    public enum Placement {
        any,
        ownLine,
        border,
        center,
        nearFruit,
        nearSkull,
        nearStar,
        nearNothing,
        nearOpponent,
        nearSomething
    }

    public string name;
    public string description;
    public bool big;
    public int cost;
    public int icon;
    
    public int senseFruits;
    public int senseSkulls;
    public int senseStars;
    public bool unpicked;
    public int addSafes;
    public int causeSilenceTurns;

    public int mpCost;
    public int damage;
    public Placement safePlacement;

    /// <summary>
    /// An array, so one special can carry several effects at once.
    /// </summary>
    public Effect[] effect;

    void Awake () {
    }

    void FixedUpdate () {
    }
}
