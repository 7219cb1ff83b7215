/*
 * Shows Fae dismissing the player after the large tournament is lost, then calls fadeout and sleep
 * without adding to any Progress counter.
 */
using System.Collections;
using UnityEngine;

public class Large1Lose : Dialogue
{
    public override IEnumerator Run()
    {
        music("Explanation");
        bg("CharityDrive");

        say("");
        yield return null;

        spr("Fae_idle");
        say("That's a shame. Well, that was all we needed you for.");
        yield return null;

        spr("Fae_disgust");
        say("So go on, get out.");
        yield return null;

        fadeout();
        sleep();
    }
}
