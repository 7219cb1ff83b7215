/*
 * Runs the scene before the large-rules tournament as a coroutine that yields after each shown
 * line. The dialogue branches three times on the same tests in the same order: Alf, then Bee, then
 * Sea, with an else for every other case. The arrival lines, the reply to Fae's speech and the
 * reaction to the charity's purpose therefore vary by flag. The fixed Fae lines between the
 * branches are the same for everyone. At the end, the scene adds to KnowFae and calls tournament
 * once, with no flag test.
 */
using System;
using System.Collections;
using UnityEngine;

public class Large1 : Dialogue
{
    public override IEnumerator Run()
    {
        music("Explanation");
        bg("CharityDrive");

        say("");
        yield return null;

        // Only Alf, Bee and Sea are tested; whenever none of them is true, the else runs the D
        // lines, so Dee itself is never read in this scene.
        if (Alf)
        {
            spr("A_idle");
            say("The others said they'd be here, but...");
            yield return null;

            spr("A_annoyed");
            say("I guess they chickened out.");
            yield return null;

            spr("A_idle");
            say("But as long as there's PsyCard, I don't care.");
            yield return null;
        }
        else if (Bee)
        {
            spr("B_idle");
            say("I guess the others were too scared to come here after all.");
            yield return null;

            spr("B_worried");
            say("I guess this place is a bit intimidating...");
            yield return null;
        }
        else if (Sea)
        {
            spr("C_idle");
            say("Alright, we're here...");
            yield return null;

            spr("C_annoyed");
            say("Hey! They ditched me!");
            yield return null;

            spr("C_woof");
            say("I'm all alone in a scary place!");
            yield return null;
        }
        else
        {
            spr("D_smile");
            say("Normally I'd be really scared here, but as long as you guys are with me...");
            yield return null;

            spr("D_idle");
            say("Wait... W-_Where are they?!");
            yield return null;

            spr("D_smilefrantic");
            say("Oh no! ^No ^no ^no ^no...");
            yield return null;
        }

        // Fae!
        spr("Fae_idle");
        say("Good evening, new face!");
        yield return null;

        spr("Fae_idle");
        say("Remember, this little competition plays with LARGE rules. It's like normal rules, but with more cards.");
        yield return null;

        spr("Fae_idle");
        say("Don't look so nervous! You'll be playing for a good cause. It's a wonderful thing.");
        yield return null;

        spr("Fae_idle");
        say("And the doors are locked now.");
        yield return null;

        // This chain uses the same tests in the same order as the opening one. Each branch is
        // exactly two lines, with a yield after each.
        if (Alf)
        {
            spr("A_idle");
            say("Well, ok...");
            yield return null;
            spr("A_annoyed");
            say("What cause are we playing for again...?");
            yield return null;
        }
        else if (Bee)
        {
            spr("B_smile");
            say("I don't mind.");
            yield return null;
            spr("B_idle");
            say("Say, what charity is this for?");
            yield return null;
        }
        else if (Sea)
        {
            spr("C_smile");
            say("How... Wonderful...");
            yield return null;
            spr("C_smile");
            // The backslash-escaped quotes put literal quotation marks inside the displayed text.
            say("What is this \"good cause\"?");
            yield return null;
        }
        else
        {
            spr("D_nervous");
            say("W-_What...?");
            yield return null;
            spr("D_idle");
            say("G-Good cause...?");
            yield return null;
        }

        spr("Fae_grin");
        say("Why, all the proceeds go to the bosses of the PSYCORP corporation.");
        yield return null;

        spr("Fae_grin");
        say("Those wonderful people who keep PsyCard popular, yet they barely scrape by compared to other coroporate overlords.");
        yield return null;

        // The branches here differ in length (three, four, three and four lines for Alf, Bee, Sea
        // and the else), so the scene's total length depends on which one runs.
        if (Alf)
        {
            spr("A_idle");
            say("That's the most noble thing I've ever heard.");
            yield return null;

            spr("Fae_disgust");
            say("Guh... Is that a joke?");
            yield return null;

            spr("A_idle");
            say("I never joke about PsyCard.");
            yield return null;
        }
        else if (Bee)
        {
            spr("B_idle");
            say("You're really enjoying telling me this.");
            yield return null;

            spr("B_smile");
            say("But I don't care if the charity is a scam.");
            yield return null;

            spr("B_evil");
            say("I'm only here to tear the ranking points from your greedy claws.");
            yield return null;

            spr("Fae_disgust");
            say("Guh...");
            yield return null;
        }
        else if (Sea)
        {
            spr("C_angry");
            say("WHAT?! That's revolting!");
            yield return null;

            spr("Fae_grin");
            say("And if you want those ranking points, you'll play along.");
            yield return null;

            spr("C_angry");
            say("Oh, I'll take those points alright...!");
            yield return null;
        }
        else
        {
            spr("D_smilefrantic");
            say("T-_That's awful...");
            yield return null;

            spr("D_nervous");
            say("I just want to go home!");
            yield return null;

            spr("Fae_grin");
            say("Sorry, you waived the right to leave when you entered.");
            yield return null;

            spr("Fae_disgust");
            say("You'll play PsyCard for charity or we'll sue.");
            yield return null;
        }

        // KnowFae is added after all branches have merged, so it is counted whichever branch ran
        // and before tournament is called.
        Progress.Add("KnowFae", 1);

        // A single call covers every path with the same arguments; the first two strings match the
        // Large1Win and Large1Lose class names.
        tournament("Large1Win", "Large1Lose", "-1/0 6/0 12/-1 7/16", 20, 4, 30, 5);

    }
}
