/*
 * Runs the scene before the second major tournament as a coroutine that yields after each shown
 * line. It starts with shared lines, then one line chosen by the Alf, Bee and Sea tests or the
 * else. All paths then merge into a fixed argument that ends with a faded-out god line. The
 * tournament call uses a different string for each flag, while the other arguments are the same.
 */
using System.Collections;
using UnityEngine;

public class Major2 : Dialogue
{
    public override IEnumerator Run()
    {
        // This scene makes no music call before its bg call; the first track change is the Strange
        // switch further down.
        bg("Corp");

        say("");
        yield return null;

        spr("B_idle");
        say("Here we are - the second major tournament. Looks a bit bigger compared to the last one, huh?");
        yield return null;

        spr("A_idle");
        say("If we want to have a shot at entering the final tournament, we'll need enough ranking points.");
        yield return null;

        spr("A_idle");
        say("Events like these are the best place to earn them. Better get used to them.");
        yield return null;

        // After the one line that the matching branch shows, every path meets at the shared C line
        // below.
        if (Alf)
        {
            spr("A_annoyed");
            say("Wait. What's all that noise?");
            yield return null;
        }
        else if (Bee)
        {
            spr("B_worried");
            say("Oh, there's some kind of ruckus over there.");
            yield return null;
        }
        else if (Sea)
        {
            spr("C_idle");
            say("Hey, someone's shouting over there.");
            yield return null;
        }
        else
        {
            spr("D_nervous");
            say("W-wait, someone is all angry over there. Let's go home again!");
            yield return null;
        }

        spr("C_idle");
        say("Let's check it out!");
        yield return null;

        music("Strange");

        spr("Phoebe_angry");
        say("Unreasonable?!");
        yield return null;

        spr("Nicebad_smile");
        say("C-Calm down now, Phoebe.");
        yield return null;

        spr("Phoebe_angry");
        say("All I want is for every match to be played with a fresh deck! And they called me unreasonable!");
        yield return null;

        spr("Phoebe_angry");
        say("It's how the BIG tournaments do it. What kind of garbage is this!?");
        yield return null;

        spr("Nicebad_idle");
        say("It'll be ok. You have your mittens and...");
        yield return null;

        spr("C_idle");
        say("Is she concerned about cheating? Marked cards?");
        yield return null;


        spr("Nicebad_surprise");
        say("Ah, Z! No, you see...");
        yield return null;

        spr("Phoebe_angry");
        say("These cards are a death trap!");
        yield return null;

        spr("Phoebe_idle");
        say("But not for me, as long as I wear these.");
        yield return null;

        spr("Nicebad_idle");
        say("That's what I said. You'll be fine!");
        yield return null;

        spr("Phoebe_yuck");
        say("That's not the point. The very idea of those filthy cards make me queasy...");
        yield return null;

        spr("Phoebe_hrm");
        say("Someone could at least wipe them off between matches. Or inbetween rounds, preferably.");
        yield return null;

        spr("A_idle");
        say("That would just delay the tournament and annoy the viewers.");
        yield return null;

        spr("Phoebe_angry");
        say("H-Hey! What's with that mask?! Are you sick?! Don't come near me!");
        yield return null;

        fadeout();

        god("^Phoebe escaped to the other end of the room._");

        // This yield suspends the iterator after the god line and before any tournament call.
        yield return null;

        // The four strings share their first, second, third, fifth, sixth and eighth tokens. They
        // differ only at the fourth (1/1, 2/1, 3/1, 2/1 for Alf, Bee, Sea, Dee) and the seventh
        // (2/-1 for Alf, 0/-1 for the rest), so Bee's and Dee's strings are identical. Each flag
        // has its own if, so every flag that is true triggers a call.
        if (Alf) tournament("Major2Win", "Major2Lose", "-1/0 4/1 12/-1 1/1 12/-1 11/16 2/-1 12/-1", 30, 0, 100, 50);
        if (Bee) tournament("Major2Win", "Major2Lose", "-1/0 4/1 12/-1 2/1 12/-1 11/16 0/-1 12/-1", 30, 0, 100, 50);
        if (Sea) tournament("Major2Win", "Major2Lose", "-1/0 4/1 12/-1 3/1 12/-1 11/16 0/-1 12/-1", 30, 0, 100, 50);
        if (Dee) tournament("Major2Win", "Major2Lose", "-1/0 4/1 12/-1 2/1 12/-1 11/16 0/-1 12/-1", 30, 0, 100, 50);
    }
}
