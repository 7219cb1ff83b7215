/*
 * Shows Saturnus's taunt after the third major tournament is lost, then calls fadeout, god and
 * sleep, with no Progress change.
 */
using System.Collections;
using UnityEngine;

public class Major3Lose : Dialogue
{
    public override IEnumerator Run()
    {
        music("Skulls");

        bg("Studio");

        say("");
        yield return null;

        spr("Saturnus_muse");
        say("Tell me...");
        yield return null;

        spr("Saturnus_rawr");
        say("How does it feel when the very universe conspire against you?!");
        yield return null;

        fadeout();
        god("^The stars were bright that night._");
        sleep();
    }
}
