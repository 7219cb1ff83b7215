/*
 * Runs the scene before the exotic-rules tournament as a coroutine, where each yield suspends the
 * iterator until whatever drives it advances it again. Music and background are set before the
 * first yield, so they are in place before any speaker appears. The greeting depends on the
 * KnowCoolGuy counter, and then a fixed run of lines plays. At the end, the scene adds to three
 * Progress counters and calls tournament, naming the Exotic1Win and Exotic1Lose scenes.
 */
using System;
using System.Collections;
using UnityEngine;

public class Exotic1 : Dialogue
{
    public override IEnumerator Run()
    {
        music("LetsDoThis");
        bg("Studio");

        say("");
        yield return null;

        // Cool guy!
        if (Progress.Int("KnowCoolGuy") > 0)
        {
            // KnowCoolGuy above zero picks the returning greeting; zero or any negative value
            // falls to the else and gets the first-visit line. The value read here is the one
            // stored before this scene's own Add near the end, so a first run takes the else even
            // though the same run later adds to the counter.
            spr("CoolGuy_idle");
            say("Hey, it's you guys again!");
            yield return null;
        }
        else
        {
            spr("CoolGuy_idle");
            say("Is this the first time you've entered a tournament on the All Night PSYCARD channel?");
            yield return null;
        }

        spr("CoolGuy_idle");
        say("I'm here almost all the time.");
        yield return null;

        spr("CoolGuy_idle");
        say("The alternative rules, being on TV... I love it!");
        yield return null;

        // Exotic rules!
        spr("CoolGuy_idle");
        say("This time it's EXOTIC rules. It's easy! Basically some cards are missing, and there are only 2 skulls.");
        yield return null;

        // The track switches after the rules line and before Aya's lines, with no yield between
        // the switch and the next step.
        music("Attitude");

        // Aya!
        spr(null);
        say("");
        yield return null;

        spr("Aya_win");
        say("What a cute little tournament!");
        yield return null;

        spr("Aya_idle");
        say("It'd be a real shame if something awful happened to it...");
        yield return null;

        spr("Aya_surprised");
        say("Like me entering!");
        yield return null;

        // Cool guy x aya!
        spr("CoolGuy_down");
        say("Aya...");
        yield return null;

        spr("Aya_bah");
        say("Don't look so down!");
        yield return null;

        spr("Aya_idle");
        say("You should thank me!");
        yield return null;

        spr("Aya_crazy");
        say("Every good TV show needs a villain!");
        yield return null;

        spr("CoolGuy_tongue");
        say("Ugh.");
        yield return null;

        // Opponent reactions!
        spr("A_shock");
        say("I-_It's Aya! I'm so starstruck right now...!");
        yield return null;

        spr("B_smileblush");
        say("My, is it a bit hot in here?");
        yield return null;

        spr("C_win");
        say("I'm fired up!");
        yield return null;

        spr("D_smile");
        say("Phew, this woman steals all the focus. What a relief.");
        yield return null;

        // Aya x coolguy
        spr("CoolGuy_eh");
        say("(They like her!)");
        yield return null;

        // Progress!
        Progress.Add("PlayedExotic", 1);
        // These Adds run only once the iterator is advanced past the final line, so a run stopped
        // earlier leaves the counters as they were; KnowCoolGuy is read again by this scene's
        // greeting and by Superstar2.
        Progress.Add("KnowCoolGuy", 1);
        Progress.Add("KnowAya", 1);

        // All four calls pass identical arguments, and the first two strings match the Exotic1Win
        // and Exotic1Lose class names. Each flag has its own if rather than an else-if chain, so
        // every flag that is true triggers a call.
        if (Alf) tournament("Exotic1Win", "Exotic1Lose", "-1/0 13/0 12/-1 9/18", 25, 1, 25, 5);
        if (Bee) tournament("Exotic1Win", "Exotic1Lose", "-1/0 13/0 12/-1 9/18", 25, 1, 25, 5);
        if (Sea) tournament("Exotic1Win", "Exotic1Lose", "-1/0 13/0 12/-1 9/18", 25, 1, 25, 5);
        if (Dee) tournament("Exotic1Win", "Exotic1Lose", "-1/0 13/0 12/-1 9/18", 25, 1, 25, 5);
    }
}
