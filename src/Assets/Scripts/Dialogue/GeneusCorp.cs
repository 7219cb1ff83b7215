/*
 * Runs the scene where the player picks between a genetic treatment and going home, as a coroutine
 * that yields after each shown line. The result of choose is read from choice once the iterator
 * resumes, and it selects one of two branches. Both branches, and any other value of choice, end
 * in the same fadeout and sleep.
 */
using System.Collections;
using UnityEngine;

public class GeneusCorp : Dialogue
{
    public override IEnumerator Run()
    {
        music("Shady");
        bg("Street");

        say("");
        yield return null;

        spr("D_idle");
        say("Well... Here it is...");
        yield return null;

        spr("D_idle");
        say("I'm having second thoughts...");

        // Make decision!
        choose("Get genetic treatment", "Keep it real");
        // No yield separates the say above from choose, so the line and both options are set up
        // before this single yield, and choice is read only after the iterator resumes.
        yield return null;

        // Choice 0 runs the treatment lines and 1 runs the go-home lines; any other value skips
        // both blocks and goes straight to fadeout.
        if (choice == 0)
        {
            spr("D_smilefrantic");
            say("All right... Here I go!");
            yield return null;

            bg("Home");

            spr(null);
            say("");

            // parrotification is called only when Dee is true. It comes before fadeout, god and
            // the yield, so it runs while the Home background is already set and before fadein.
            if (Dee) parrotification();

            fadeout();

            god("");

            yield return null;

            // fadein and the track change come right after the yield that closes the faded-out
            // step, so the conversation resumes on the Home background set above.
            fadein();
            music("Strange");
            yield return null;

            spr("Friend_idle");
            say("It... Er... It doesn't look that bad.");
            yield return null;

            spr("A_idle");
            say("It's fine.");
            yield return null;

            spr("ParrotD_idle");
            say("...");
            yield return null;

            spr("Friend_idle");
            say("I guess this is why they used a parrot to promote it.");
            yield return null;


            spr("A_idle");
            say("They didn't warn you about the side effects at all?");
            yield return null;

            spr("Friend_idle");
            say("It's sneaky, but what can you do. There's no law against... Well, most of the things corporations do.");
            yield return null;

            spr("Friend_idle");
            say("Except when you're horribly mangled in a workplace accident. Then they pay you to shut up about it.");
            yield return null;


            spr("B_thumbsup");
            say("You look cute! Can I touch?");
            yield return null;

            spr("C_idle");
            say("Yeah, it's pretty cool!");
            yield return null;

            spr("A_idle");
            say("You're probably not the only one they tricked. I'm sure we'll start seeing lots of parrot people.");
            yield return null;

            spr("ParrotD_idle");
            say("Ok... Actually I think I feel a bit more confident.");
            yield return null;

            spr("B_smile");
            say("Well, parrots are very bold birds.");
            yield return null;

            spr("Friend_idle");
            say("That's right. Maybe this is a good thing, after all.");
            yield return null;

        }
        else if (choice == 1)
        {
            spr("D_nervous");
            say("No... It's too scary. And probably dangerous.");
            yield return null;

            spr("D_smile");
            say("I'll just go back home.");
            yield return null;

        }

        // Shared exit for both branches and for any unmatched choice value.
        fadeout();
        sleep();
    }
}
