/*
 * Runs the scene before the third major tournament as a coroutine that yields after each shown
 * line. An opening reaction varies with the Alf, Bee and Sea tests or the else, and then a fixed
 * Saturnus sequence plays. The scene adds to KnowSaturnus, fades out to a god line, yields once
 * more and calls tournament with a per-flag string.
 */
using System;
using System.Collections;
using UnityEngine;

public class Major3 : Dialogue
{
    public override IEnumerator Run()
    {
        music("LetsDoThis");

        bg("Studio");

        say("");
        yield return null;

        if (Alf)
        {
            spr("A_idle");
            say("I made it to the top 8, somehow.");
            yield return null;

            spr("A_annoyed");
            say("Let's see who I'm up against.");
            yield return null;
        }
        else if (Bee)
        {
            spr("B_idle");
            say("The players in this top 8 look pretty tough.");
            yield return null;
        }
        else if (Sea)
        {
            spr("C_win");
            say("Yeah! Top 8 finalist!");
            yield return null;

            spr("C_idle");
            say("This is where the annoying people usually show up.");
            yield return null;
        }
        else
        {
            spr("D_idle");
            say("I made it to top 8, somehow. What's going on?!");
            yield return null;

            spr("D_idle");
            say("Am I actually psychic after all, or has it all been luck?");
            yield return null;

            spr("D_nervous");
            say("I don't feel lucky though... I feel like a fraud.");
            yield return null;
        }

        // Saturnus enters!
        spr(null);
        say("");
        yield return null;

        // The track switches after an extra yield that follows the flag branches and before
        // Saturnus's first line.
        music("Skulls");

        spr("Saturnus_idle");
        say("Don't worry.");
        yield return null;

        spr("Saturnus_idle");
        say("We're all in the top 8 for a reason. It's fate.");
        yield return null;

        spr("Saturnus_idle");
        say("It's written in the stars...");
        yield return null;

        spr("Saturnus_muse");
        say("They call out from the ice cold night of the universe...");
        yield return null;

        spr("Saturnus_rawr");
        say("They called you all here to be destroyed by me!");
        yield return null;

        // KnowSaturnus is added after every line has been shown and before the fade, so it is
        // counted whichever opening branch ran.
        Progress.Add("KnowSaturnus", 1);

        fadeout();

        god("^The stars are aligning._");

        yield return null;

        // Only Sea's string differs, ending in 0/-1 where the others end in 2/-1; the four
        // trailing numbers match those used in Major2. Each flag has its own if, as in Major2.
        if (Alf) tournament("Major3Win", "Major3Lose", "-1/0 11/1 12/-1 7/0 12/-1 13/1 5/16 2/-1", 30, 0, 100, 50);
        if (Bee) tournament("Major3Win", "Major3Lose", "-1/0 11/1 12/-1 7/0 12/-1 13/1 5/16 2/-1", 30, 0, 100, 50);
        if (Sea) tournament("Major3Win", "Major3Lose", "-1/0 11/1 12/-1 7/0 12/-1 13/1 5/16 0/-1", 30, 0, 100, 50);
        if (Dee) tournament("Major3Win", "Major3Lose", "-1/0 11/1 12/-1 7/0 12/-1 13/1 5/16 2/-1", 30, 0, 100, 50);
    }
}
