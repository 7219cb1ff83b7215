/*
 * Shows the reaction after the second major tournament is lost, with one line picked by the Alf,
 * Bee and Sea tests or the else, then calls fadeout and sleep.
 */
using System.Collections;
using UnityEngine;

public class Major2Lose : Dialogue
{
    public override IEnumerator Run()
    {
        bg("Corp");

        say("");
        yield return null;

        spr("Nicebad_idle");
        say("As usual, Phoebe just snatched the prize and ran off...");
        yield return null;

        // The else covers every case where Alf, Bee and Sea are all false.
        if (Alf)
        {
            spr("A_annoyed");
            say("Rude.");
            yield return null;
        }
        else if (Bee)
        {
            spr("B_idle");
            say("Poor thing, she's so tense.");
            yield return null;
        }
        else if (Sea)
        {
            spr("C_annoyed");
            say("Rude!");
            yield return null;
        }
        else
        {
            spr("D_idle");
            say("I understand that feeling. Well, not the winning part...");
            yield return null;
        }

        fadeout();
        sleep();
    }
}
