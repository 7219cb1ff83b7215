/*
 * Shows CoolGuy's remark and one reply after the first superstar tournament is lost, then calls
 * fadeout and sleep with no Progress change.
 */
using System.Collections;
using UnityEngine;

public class Superstar1Lose : Dialogue
{
    public override IEnumerator Run()
    {
        music("Setup");
        bg("Studio");

        say("");
        yield return null;

        spr("CoolGuy_idle");
        say("Heh, don't feel too bad. Only losers watch PsyCard at this hour anyway.");
        yield return null;

        spr("A_annoyed");
        say("...");
        yield return null;

        fadeout();
        sleep();
    }
}
