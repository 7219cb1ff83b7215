/*
 * Runs the scene before the first superstar-rules tournament as a coroutine that yields after each
 * shown line. Shared lines set the scene and CoolGuy explains the rules. One reply is picked by
 * the Alf, Bee and Sea tests or the else. The scene adds to PlayedSuperstar and KnowCoolGuy before
 * its last line and then calls tournament with a per-flag string.
 */
using System;
using System.Collections;
using UnityEngine;

public class Superstar1 : Dialogue
{
    public override IEnumerator Run()
    {
        music("LetsDoThis");
        bg("Studio");

        say("");
        yield return null;

        spr("D_idle");
        say("I don't like this place...");
        yield return null;

        spr("A_idle");
        say("Really? I feel right at home.");
        yield return null;

        spr("A_idle");
        say("I've spent so many nights watching the All Night PSYCARD channel.");
        yield return null;

        spr("B_smile");
        say("The quality of the matches may be low, but it airs ALL NIGHT EVERY NIGHT!");
        yield return null;

        spr("A_smile");
        say("And now I'm here myself, ready to participate in their endless stream of minor tournaments. Exciting.");
        yield return null;

        spr("B_thumbsup");
        say("Smile for the cameras, Z.");
        yield return null;

        spr("C_smile");
        say("Rrrgh...");
        yield return null;

        // Cool guy!
        spr("CoolGuy_down");
        say("Hey, you there.");
        yield return null;

        // sprchr is passed only an expression name with no character prefix, unlike every spr call
        // in this document.
        sprchr("idle");
        say("Me?");
        yield return null;

        spr("CoolGuy_idle");
        say("Ever played this format before?");
        yield return null;

        sprchr("idle");
        say("This tournament uses alternative rules?");
        yield return null;

        spr("CoolGuy_idle");
        say("That's right. Sometimes they need to spice it up a bit. Tonight we play with SUPERSTAR rules.");
        yield return null;

        // Alternative rules!
        spr("CoolGuy_idle");
        say("Don't worry, it's simple! Basically, stars are worth more points. A LOT more points.");
        yield return null;

        // Star cards!
        spr("CoolGuy_idle");
        say("And when a star card is drawn, the other player will know too.");
        yield return null;

        // The tests run in the order Alf, Bee, Sea; the else shows the D line for every other
        // case.
        if (Alf)
        {
            spr("A_annoyed");
            say("I know the rules.");
            yield return null;
        }
        else if (Bee)
        {
            spr("B_smile");
            say("Sounds like fun.");
            yield return null;
        }
        else if (Sea)
        {
            spr("C_annoyed");
            say("Ugh, I have to remember more rules now? This better not happen a lot.");
            yield return null;
        }
        else
        {
            spr("D_idle");
            say("I don't think that's something I need to worry about...");
            yield return null;
        }

        // Tournament stuff!
        spr("CoolGuy_idle");
        say("This is on TV, so try to be interesting. Employ a stage persona!");
        yield return null;

        // Taken name!
        Progress.Add("PlayedSuperstar", 1);
        // PlayedSuperstar, added just above, is what Superstar2 tests to skip its rule
        // explanation; both Adds come before the final line, so they have run by the time
        // tournament is called.
        Progress.Add("KnowCoolGuy", 1);
        spr("CoolGuy_idle");
        say("\"Cool guy\" is taken.");
        yield return null;

        // Only Bee's string differs, with 2/1 as its second token where the others have 1/1. The
        // trailing numbers match in every call, and the first two strings match the Superstar1Win
        // and Superstar1Lose class names.
        if (Alf) tournament("Superstar1Win", "Superstar1Lose", "-1/0 1/1 13/0 12/-1", 30, 2, 25, 5);
        if (Bee) tournament("Superstar1Win", "Superstar1Lose", "-1/0 2/1 13/0 12/-1", 30, 2, 25, 5);
        if (Sea) tournament("Superstar1Win", "Superstar1Lose", "-1/0 1/1 13/0 12/-1", 30, 2, 25, 5);
        if (Dee) tournament("Superstar1Win", "Superstar1Lose", "-1/0 1/1 13/0 12/-1", 30, 2, 25, 5);
    }
}
