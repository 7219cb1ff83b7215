/*
 * Plays the aftermath of winning the EXOTIC tournament. When KnowSam is above 0, it repeats the
 * goodbye and EventSam update from Exotic2Lose. MinorWins is then updated for every win, and
 * Major4 reads that counter.
 */
using System.Collections;

public class Exotic2Win : Dialogue {
  public override IEnumerator Run () {
    music("Morning");
    bg("Studio");
    say("");
    yield return null;

    spr("CoolGuy_idle");
    say("Good job, rising star.");
    yield return null;

    spr("Nicebad_idle");
    say("I'll see you at the King of Psycard tournament... _Next year! Haha.");
    yield return null;

    if (Progress.Int("KnowSam") > 0) {
      spr("Sam_idle");
      say("I'll pray to Pslurath that we'll get to play together again!");
      yield return null;

      spr("Sam_idle");
      say("Or you could just visit me at the cult. There's a good chance I'll be there.");
      yield return null;

      spr("Sam_cat");
      say("Since we need special permission to leave the temple, and all!");
      yield return null;

      Progress.Add("EventSam", 1);
    }

    Progress.Add("MinorWins", 1);
    fadeout();
    sleep();
  }
}
