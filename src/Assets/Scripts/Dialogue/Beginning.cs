/*
 * Opening scene script that Campaign runs step by step. Each yield return null ends one step,
 * whose sprite and text Campaign shows before waiting for input.
 */
using UnityEngine;
using System.Collections;

public class Beginning : Dialogue {
    public override IEnumerator Run() {
        bg("Home");
        // The first step has no text, so Campaign fades the scene in without writing anything.
        say(string.Empty);
        yield return null;

        spr("Friend_idle");
        say("Attention, freeloaders.");
        yield return null;
        say("You've been staying here for a while now and we need to have a word.");
        yield return null;

        music("Strange");
        spr("A_shock");
        say("W_-_What?!");
        yield return null;
        spr("D_nervous");
        say("Did the damages money run out?$It's all our fault_...");
        yield return null;
        spr("B_worried");
        say("Oh my, _could it have been my shopping yesterday...?");
        yield return null;
        spr("C_angry");
        // Text uses Campaign's control characters: '^' writes the following letters at once, each
        // '_' pauses 12 frames, and '$' starts a new line.
        say("^You __^ungrateful __^idiots!$You ruined this great thing for us!$And you've ruined our friend!");
        yield return null;
        spr("Friend_idle");
        say("No, _I'm set for life.$That's not the problem.");
        yield return null;
        say("You just can't hang around here all day anymore.");
        yield return null;
        spr("A_shock");
        say("^No! ___You can't kick us out!$Where will I go?");
        yield return null;
        spr("D_idle");
        say("Are we bothering you?$We'll be real quiet.$Just think of us as furniture.");
        yield return null;
        spr("B_smileblush");
        say("..._Or as your pets.");
        yield return null;
        spr("C_woof");
        say("\"W_-_WOOF\"");
        yield return null;
        spr("Friend_nonono");
        say("^No, _^no, _^no. __Settle down.");
        yield return null;
        spr("Friend_idle");
        say("All I'm saying is you need to go outside sometimes.$Maybe not get jobs or anything, but...");
        yield return null;
        say("How about a hobby?$You're always watching that psychic card thing on TV. How about that?");
        yield return null;
        // There's no yield after these calls, so Campaign handles what they set only after Run
        // ends. At that point a pending fade plays and a scene to load is required.
        fadeout();
        fadeoutMusic();
        Progress.Set("ShowButtons", "true");
        endscene("BeginningPart2", "Character");
    }
}
