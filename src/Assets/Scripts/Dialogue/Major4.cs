/*
 * Opens the fourth major tournament in the studio. A party moment that depends on ParrotD comes
 * first, then Sofia and her clone appear under their own music, the party reacts, KnowSofia is
 * updated and a tournament is called. Unlike the other scenes, it sets no music at the start, so
 * the music first changes at the Waltz call.
 */
using System.Collections;

public class Major4 : Dialogue {
  public override IEnumerator Run () {
    bg("Studio");
    say("");
    yield return null;

    // With ParrotD set, the lines depend on whether MajorWins or MinorWins is above 0. MinorWins
    // is the counter that Exotic2Win updates.
    if (ParrotD) {
      spr("A_idle");
      say("Hey, Dea. Now that you're a psychic parrot...");
      yield return null;

      spr("A_idle");
      say("I made up all that stuff about Normalina. There was never a good PsyCard player without powers.");
      yield return null;

      spr("A_idle");
      say("Sorry.");
      yield return null;

      spr("ParrotD_idle");
      say("Oh.");
      yield return null;

      // Either counter above 0 is enough for the praise. If both are 0 or below, the other pair of
      // lines plays.
      if (Progress.Int("MajorWins") > 0 || Progress.Int("MinorWins") > 0) {
        spr("A_idle");
        say("But you may actually be the best powerless PsyCard player of all time.");
        yield return null;

        spr("A_idle");
        say("You even won some tournaments. That's amazing.");
        yield return null;
      } else {
        spr("A_idle");
        say("So don't feel bad. There was no way you could have won those tournaments before.");
        yield return null;

        spr("A_idle");
        say("But you have powers now. Let's give 'em hell.");
        yield return null;
      }

      spr("ParrotD_smile");
      say("Yeah.");
      yield return null;
    } else {
      spr("A_idle");
      say("It's amazing how far we've come. I feel like a real PsyCard player now.");
      yield return null;

      spr("C_win");
      say("Yeah! I'm glad our friend pushed us to do this!");
      yield return null;

      spr("D_smile");
      say("Maybe I'm becoming a bit more confident.");
      yield return null;

      spr("B_smile");
      say("And I've been having lots of fun, meeting all kinds of interesting people.");
      yield return null;
    }

    // Sprite and text are cleared for one step before the music changes, which separates the
    // party's talk from Sofia's entrance.
    spr(null);
    say("");
    yield return null;
    music("Waltz");

    spr("Sofia_idle");
    say("Isn't that sweet.");
    yield return null;

    spr("Sofia_pout");
    say("The trash people are having a moment.");
    yield return null;

    spr("Sofia_idle");
    say("Do they let just about anyone into tournaments these days?");
    yield return null;

    spr("BFia_idle");
    say("...");
    yield return null;

    spr("C_woof");
    say("Ack! Evil twins?!");
    yield return null;

    spr("Sofia_what");
    say("What?_ ^No!_ Clone!");
    yield return null;

    spr("BFia_what");
    say("Twins would just be..._ weird.");
    yield return null;

    spr("Sofia_pout");
    say("^Who_ ^said_ ^you_ ^could_ ^speak?");
    yield return null;

    spr("BFia_bitelip");
    say("._._._");
    yield return null;

    spr("Sofia_idle");
    say("Let's go.");
    yield return null;

    // The music changes again once Sofia leaves, with another empty step before the party reacts.
    music("Strange");
    spr(null);
    say("");
    yield return null;

    spr("C_annoyed");
    say("Being two people... That's like... Some kind of cheating!");
    yield return null;

    // Both branches say the same line, and only the sprite differs.
    if (ParrotD) {
      spr("ParrotD_idle");
      say("Um, clones have rights... Right?");
      yield return null;
    } else {
      spr("D_idle");
      say("Um, clones have rights... Right?");
      yield return null;
    }

    spr("B_worried");
    say("You know, I'm not really sure.");
    yield return null;

    spr("A_idle");
    say("They do. That woman is just a jerk.");
    yield return null;

    spr("B_idle");
    say("Maybe her clone was altered to be a pushover.");
    yield return null;

    // KnowSofia is updated before the tournament, so it counts the meeting whatever the result.
    Progress.Add("KnowSofia", 1);
    fadeout();
    say("");
    yield return null;

    // A single call covers every party, passing Major4Win and Major4Lose first. The eight-token
    // list and the numbers 30, 0, 100, 50 do not depend on any flag.
    tournament(
      "Major4Win", "Major4Lose",
      "-1/0 6/1 17/0 12/-1 16/16 12/-1 4/-1 13/-1",
      30, 0, 100, 50
    );
  }
}
