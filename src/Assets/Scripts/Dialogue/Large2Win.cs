/*
 * Plays the aftermath of winning the last-chance tournament, under the same condition as
 * Large2Lose: both KnowSaturnus and BeatSaturnus above 0 give Saturnus's lines, and any other
 * combination gives Nicebad's. No Progress counter is updated here, unlike Exotic2Win, which
 * updates MinorWins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Large2Win : Dialogue {
    public override IEnumerator Run() {

        music("Setup");
        bg("CharityDrive");

        say("");
        yield return null;

        if (Progress.Int("KnowSaturnus") > 0 && Progress.Int("BeatSaturnus") > 0) {
            spr("Saturnus_muse");
            say("Hehe.");
            yield return null;
            spr("Saturnus_idle");
            say("I knew my loss wasn't in vain. You'll be the champion of the stars.");
            yield return null;
            spr("Saturnus_rawr");
            say("I trust you to dethrone Ur at the King of Psycard! Only you can do it!");
            yield return null;
        }
        else {
            spr("Nicebad_smile");
            say("Wasn't that exciting? Everyone was so pumped!");
            yield return null;
            spr("Nicebad_idle");
            say("And you won!");
            yield return null;
            spr("Nicebad_idle");
            say("I bet you'll have no problem qualifying for the King of Psycard now!");
            yield return null;
        }
       
        fadeout();
        sleep();
    }
}
