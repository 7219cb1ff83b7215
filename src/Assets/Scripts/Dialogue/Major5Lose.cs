/*
 * Plays a short Corp2 scene with Attitude music, pausing with yield return null after each line,
 * and ends with fadeout and sleep. The only branch is the nested Saturnus check. When KnowSaturnus
 * is above 0 it plays one line, chosen by whether BeatSaturnus is above 0, and with KnowSaturnus
 * at 0 Saturnus does not appear. Unlike Major5Win, it writes nothing to Progress.
 */
using System.Collections;

public class Major5Lose : Dialogue {
  public override IEnumerator Run () {
    music("Attitude");
    bg("Corp2");
    say("");
    yield return null;

    spr("AwakeBlunda_talk");
    say("We couldn't do it... She beat us all.");
    yield return null;

    spr("AwakeBlunda_idle");
    say("All that being awake for nothing.");
    yield return null;

    spr("AwakeBlunda_talk");
    say("I'm so tired now. I'm going home.");
    yield return null;

    if (Progress.Int("KnowSaturnus") > 0) {
      if (Progress.Int("BeatSaturnus") > 0) {
        spr("Saturnus_muse");
        say("The evil star...");
        yield return null;
      } else {
        spr("Saturnus_meh");
        say("We were destroyed.");
        yield return null;
      }
    }

    spr("Aya_win");
    say("Hah! Crushing you was fun and all, but you losers should remember something...");
    yield return null;

    spr("Aya_bah");
    say("The only real tournament is the corpocity-national tournament, the King of PsyCard!");
    yield return null;

    spr("Aya_win");
    say("And to enter that tournament, you need to rank 8th or higher on the PsyCard season leaderboard!");
    yield return null;

    spr("C_idle");    say("Whatever. Let's go home and see our friend.");   yield return null;
    spr("B_idle");    say("Yeah.");                                        yield return null;

    fadeout();
    sleep();
  }
}
