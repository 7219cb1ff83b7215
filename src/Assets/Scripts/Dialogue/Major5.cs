/*
 * Plays a scene at two locations and then calls tournament with the Major5Win and Major5Lose
 * dialogue names. The Home part plays the same for every flag, except that ParrotD swaps the D
 * sprite. After the switch to Corp2, the KnowAya, KnowSaturnus and BeatSaturnus values in Progress
 * pick which lines play. KnowAya is read twice but only raised near the end, so both reads see its
 * value from before this scene. Every spoken line is followed by yield return null, which stops
 * the coroutine until it is advanced.
 */
using System.Collections;

public class Major5 : Dialogue {
  public override IEnumerator Run () {
    music("Strange");
    bg("Home");
    say("");
    yield return null;

    spr("Friend_idle");             say("Going out again?");                                                          yield return null;
    spr("Friend_idle");             say("How about we all stay in and hang out instead.");                             yield return null;
    spr("C_woof");                  say("Uh...");                                                                     yield return null;
    spr("B_worried");               say("Oh my.");                                                                    yield return null;
    // ParrotD only picks the sprite. The say on the next line is shared, so both cases speak the
    // same text.
    if (ParrotD) { spr("ParrotD_idle"); } else { spr("D_nervous"); }
                                   say("That sounds really nice, but...");                                            yield return null;
    spr("A_idle");                  say("We were actually on our way to a big tournament tonight.");                  yield return null;
    spr("Friend_idle");             say("A lot of PsyCard lately.");                                                  yield return null;
    spr("A_idle");                  say("Yup.");                                                                      yield return null;
    if (ParrotD) { spr("ParrotD_smile"); } else { spr("D_smile"); }
                                   say("Why don't you just come along and watch us play?");                           yield return null;
    spr("B_idle");                  say("You know cyborgs aren't allowed in PsyCard.");                                yield return null;
    if (ParrotD) { spr("ParrotD_idle"); } else { spr("D_idle"); }
                                   say("Not even in the audience?");                                                 yield return null;
    spr("C_annoyed");               say("It's a despicable policy!");                                                 yield return null;
    spr("A_idle");                  say("A cyborg could sit in the audience, X-Ray the cards and signal the players."); yield return null;
    spr("C_annoyed");               say("They should build special cyborg seats or something then.");                yield return null;
    spr("B_smile");                 say("We'll do something tomorrow. We'll go shopping!");                           yield return null;
    spr("A_idle");                  say("This tournament is pretty important.");                                      yield return null;
    spr("Friend_nonono");           say("Forget I said anything.");                                                   yield return null;
    spr("C_idle");                  say("Are you sure? We'll all hang out tomorrow!");                                yield return null;
    spr(null);

    // New music and background, with an empty line and one pause, repeat the opening pattern at
    // the new location.
    music("LetsDoThis");
    bg("Corp2");
    say("");
    yield return null;

    spr("A_idle");                  say("Let's focus on the tournament.");                                            yield return null;
    spr("AwakeBlunda_talk");        say("That's a good idea.");                                                       yield return null;
    spr("A_shock");                 say("Uah!");                                                                      yield return null;
    spr("A_annoyed");               say("Don't sleep up on me, sneak girl.");                                         yield return null;
    spr("AwakeBlunda_smile");       say("I'm not sleeping today. I'm focused. Like a laser!");                        yield return null;
    spr("C_idle");                  say("You can play while you're awake too? I thought you had to be asleep.");      yield return null;
    spr("AwakeBlunda_idle");        say("I'm staying awake to be stronger because...");                               yield return null;

    // No pause separates the music change from Aya's first line, so both are issued in the same
    // step.
    music("Attitude");
    spr("Aya_win");                 say("Heeeeey! Blunda!");                                                          yield return null;
    spr("AwakeBlunda_idle");        say("...Because of her.");                                                        yield return null;

    if (Progress.Int("KnowAya") > 0) {
      spr("Aya_win");               say("And... These guys!");                                                        yield return null;
      spr("A_shock");               say("Aya remembers me!");                                                         yield return null;
      spr("B_thumbsup");            say("I don't know why everyone is so down on this girl, she's the best!");        yield return null;
      spr("C_win");                 say("This tournament just got interesting!");                                     yield return null;
      if (ParrotD) { spr("ParrotD_smile"); } else { spr("D_smile"); }
                                   say("Her presence puts me at ease.");                                              yield return null;
    } else {
      spr("Aya_bah");               say("And... Some other losers!");                                                 yield return null;
      spr("A_shock");               say("Whoa! It's Aya! I've seen her on TV!");                                     yield return null;
    }

    spr("AwakeBlunda_idle");        say("...");                                                                       yield return null;

    // For an int, < 1 is the exact complement of the > 0 test above, so this line plays only in
    // runs that took the else side there. It stays a separate check because the shared AwakeBlunda
    // line has to come between the two.
    if (Progress.Int("KnowAya") < 1) {
      spr("Aya_idle");              say("Let's see who these newbies are... Hmmm_-hm_-hm!");                          yield return null;
    }

    spr("Aya_surprised");
    say("I'm so glad you came to play with me, even if it meant ditching your friend!");
    yield return null;

    spr("Aya_bah");
    say("But I'm a bit dissapointed in you, Z. This was the perfect opportunity to stay behind.");
    yield return null;

    spr("C_woof");    say("What?!");      yield return null;

    spr("Aya_crazy");
    say("Where would you all be without her? Ha! Let's play!");
    yield return null;

    spr("A_shock");
    say("Aya is reading my mind!");
    yield return null;

    spr("B_worried");
    say("Wow, I... Uh... Better try to keep my head empty.");
    yield return null;

    // The chain has no Bee case, so with Bee only the shared lines above play. Otherwise at most
    // one branch runs.
    if      (Alf)      { spr("A_annoyed");  say("Oh, you're right.");                                yield return null; }
    else if (Sea)      { spr("C_annoyed");  say("Read my mind all you want, it won't help you at all!"); yield return null;
                         spr("C_win");      say("I'll just think in code!");                         yield return null; }
    else if (Dee)      { spr("D_idle");     say("H-Ha! It's pointless to read my mind anyway! I think..."); yield return null; }
    else if (ParrotD)  { spr("ParrotD_smile"); say("I'll just think in parrot. That should confuse her!"); yield return null; }

    // The nested checks give three outcomes. KnowSaturnus 0 plays nothing. KnowSaturnus above 0
    // with BeatSaturnus 0 plays one line. Both above 0 play three lines.
    if (Progress.Int("KnowSaturnus") > 0) {
      if (Progress.Int("BeatSaturnus") > 0) {
        spr("Saturnus_idle");   say("Better watch out for that woman.");                        yield return null;
        spr("Saturnus_muse");   say("There's no doubt she was born under an evil star.");       yield return null;
        spr("Saturnus_idle");   say("But I know you can do it!");                                yield return null;
      } else {
        spr("Saturnus_idle");   say("Maybe you should worry about me first.");                   yield return null;
      }
    }

    // Raised after every read above. Add accumulates, so a second pass lifts it from 1 to 2, which
    // the > 0 and < 1 tests still treat as known.
    Progress.Add("KnowAya", 1);
    // The empty line and pause put one more step between fadeout and the tournament call.
    fadeout();
    say("");
    yield return null;

    // These are separate ifs, not an else-if chain, so each true flag issues its own call. The
    // first two arguments name the Major5Win and Major5Lose classes below. AnyDee is tested here
    // instead of the Dee and ParrotD flags used above.
    if (Alf) { tournament("Major5Win", "Major5Lose", "-1/0 5/1 18/0 2/-1 12/-1 9/18 14/-1 16/-1", 30, 0, 100, 50); }
    if (Bee) { tournament("Major5Win", "Major5Lose", "-1/0 5/1 18/0 2/-1 12/-1 9/18 14/-1 16/-1", 30, 0, 100, 50); }
    // Sea's string has 0/-1 as its fourth entry where the other three calls have 2/-1. Every other
    // entry and argument is the same in all four calls.
    if (Sea) { tournament("Major5Win", "Major5Lose", "-1/0 5/1 18/0 0/-1 12/-1 9/18 14/-1 16/-1", 30, 0, 100, 50); }
    if (AnyDee) { tournament("Major5Win", "Major5Lose", "-1/0 5/1 18/0 2/-1 12/-1 9/18 14/-1 16/-1", 30, 0, 100, 50); }
  }
}
