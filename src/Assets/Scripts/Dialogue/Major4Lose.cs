/*
 * Plays a scripted dialogue scene as a coroutine. Each spr/say pair is followed by yield return
 * null, so the script stops there until whoever drives the enumerator advances it. The Alf, Bee,
 * Sea, Dee and ParrotD flags pick the lines. The two else-if chains play at most one block each,
 * and the if/else between them always plays exactly one. A fixed Sofia and BFia exchange sits
 * between them, and nothing is written to Progress.
 */
using System.Collections;

public class Major4Lose : Dialogue {
  public override IEnumerator Run () {
    music("Waltz");
    bg("Studio");
    // The empty say and a pause set music and background before the first spoken line, the opening
    // used by each scene here.
    say("");
    yield return null;

    // Only the first true flag plays its line. If none of the five is set, the scene goes straight
    // on.
    if      (Alf)      { spr("A_idle");   say("Aw, man...");                                     yield return null; }
    else if (Bee)      { spr("B_idle");   say("Oh well...");                                     yield return null; }
    else if (Sea)      { spr("C_win");    say("I can't believe I lost to that double entry cheater!"); yield return null; }
    else if (Dee)      { spr("D_smile");  say("Sigh... I guess I can't expect to win.");         yield return null; }
    else if (ParrotD)  { spr("ParrotD_idle");  say("My parrot powers weren't enough.");          yield return null; }

    // ParrotD picks its own sprite. Every other case, Alf, Bee and Sea included, shows the D_idle
    // sprite for these two lines.
    if (ParrotD) {
      spr("ParrotD_idle");
      say("You beat us, but...");
      yield return null;
      spr("ParrotD_idle");
      say("If you want your clone to stick around you should be nicer to her.");
      yield return null;
    } else {
      spr("D_idle");
      say("You beat us, but...");
      yield return null;
      spr("D_idle");
      say("Y-_You should really treat your clone better.");
      yield return null;
    }

    // These seven lines play for every flag combination and match the block in Major4Win word for
    // word.
    spr("Sofia_pout");    say("What? I'm not the original, you dork. I'm the clone.");        yield return null;
    spr("BFia_idle");     say("We take turns being the bossy one.");                          yield return null;
    spr("Sofia_what");    say("Quiet.");                                                      yield return null;
    spr("Sofia_win");     say("Thanks for your pathetic concern, but my clonee and I are getting along just fine."); yield return null;
    spr("Sofia_idle");    say("We're the closest friends imaginable.");                       yield return null;
    spr("Sofia_win");     say("Come on, loser. We're going home.");                           yield return null;
    spr("BFia_anticipation"); say("...");                                                     yield return null;

    sprchr("idle");       say("Hm... A clone, eh?");                                          yield return null;

    // Same flag order as the first chain. Alf plays four lines across two sprites, Bee and Sea
    // two, Dee and ParrotD one.
    if      (Alf)      { spr("A_idle");     say("We could split living costs and chores..."); yield return null;
                         spr("C_annoyed");  say("Your living costs are zero and you never do any chores! Our troubles would just double!"); yield return null;
                         spr("A_shock");    say("We could take turns going to work. Same pay, half the work!"); yield return null;
                         spr("C_angry");    say("You've never worked a day in your life!");     yield return null; }
    else if (Bee)      { spr("B_evil");     say("We could take turns being mean and...");       yield return null;
                         spr("B_worried");  say("Oh, wait. That's what they're already doing."); yield return null; }
    else if (Sea)      { spr("C_woof");     say("That would DOUBLE MY POWER!");                 yield return null;
                         spr("A_annoyed");  say("Is that really how it works?");                yield return null; }
    else if (Dee)      { spr("D_smile");    say("It's sad to say but... I don't think that would improve my life at all..."); yield return null; }
    else if (ParrotD)  { spr("ParrotD_smile");    say("No, I think becoming a parrot is enough playing god for a while."); yield return null; }

    fadeout();
    sleep();
  }
}
