/*
 * Plays a Corp2 scene with one opening line per flag, or two for none. A nested KnowSaturnus and
 * BeatSaturnus branch follows, then fixed Aya lines, and the scene ends by recording its outcome
 * in Progress.
 */
using System.Collections;

public class Major5Win : Dialogue {
  public override IEnumerator Run () {
    music("LetsDoThis");
    bg("Corp2");
    say("");
    yield return null;

    if      (Alf)      { spr("A_smile");    say("I beat Aya! This is the best day of my life!"); yield return null; }
    else if (Bee)      { spr("B_crazed");   say("That was a good match!");                       yield return null; }
    else if (Sea)      { spr("C_win");      say("Looks like my strategy worked!");               yield return null; }
    else if (Dee)      { spr("D_idle");     say("I can't believe it... I won?");                 yield return null; }
    else if (ParrotD)  { spr("ParrotD_smile");  say("Whoa, these parrot powers are no joke.");  yield return null; }

    spr("AwakeBlunda_smile");
    say("I'm impressed.");
    yield return null;

    // With KnowSaturnus above 0, BeatSaturnus above 0 plays two lines and 0 plays one. Otherwise
    // Saturnus does not appear.
    if (Progress.Int("KnowSaturnus") > 0) {
      if (Progress.Int("BeatSaturnus") > 0) {
        spr("Saturnus_muse");
        say("Hehe... Even the evil star was no match...");
        yield return null;
        spr("Saturnus_idle");
        say("For someone who shines as brightly as you.");
        yield return null;
      } else {
        spr("Saturnus_meh");
        say("This isn't how it's supposed to go at all.");
        yield return null;
      }
    }

    spr("Aya_crazy");
    say("Blurgh!");
    yield return null;

    spr("Aya_bah");
    say("Well, just remember. The only real tournament is the corpocity-national tournament, the King of PsyCard.");
    yield return null;

    spr("Aya_idle");
    say("And to enter that tournament, you need to rank 8th or higher on the PsyCard season leaderboard!");
    yield return null;

    spr("Aya_bah");
    say("I'll still be king! Losing here only made me stronger!");
    yield return null;

    // Both writes come after the final pause, so they only happen if the enumerator is run to the
    // end. MajorWins accumulates, so 1 becomes 2, while BeatAya is set, so repeating the scene
    // leaves it at 1.
    Progress.Add("MajorWins", 1);
    Progress.Set("BeatAya", 1);
    fadeout();
    sleep();
  }
}
