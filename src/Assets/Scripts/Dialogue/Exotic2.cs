/*
 * Sets up the EXOTIC tournament on the studio set. The host's greeting depends on the KnowCoolGuy
 * counter, and the rules explanation depends on PlayedExotic. Both counters are updated only
 * afterwards. If KnowSam is above 0, another character bursts in and the tournament uses a
 * different opponent list. Every call passes Exotic2Win and Exotic2Lose as its first two
 * arguments.
 */
using System.Collections;

public class Exotic2 : Dialogue {
  public override IEnumerator Run () {
    music("LetsDoThis");
    bg("Studio");
    say("");
    yield return null;

    // The three tests (above 1, exactly 1, below 1) cannot overlap and together cover every value,
    // so exactly one greeting plays. For example, a value of 2 gives the long greeting about
    // ranking points and the top 8.
    if (Progress.Int("KnowCoolGuy") > 1) {
      spr("CoolGuy_idle");  say("Hey guys!");                                                                                                          yield return null;
      spr("CoolGuy_idle");  say("Time really flies, doesn't it.");                                                                                     yield return null;
      spr("CoolGuy_idle");  say("Soon, all our efforts this season will be judged. Only those with enough ranking points can enter the King of PsyCard tournament."); yield return null;
      spr("CoolGuy_eh");    say("Only the top 8 players are allowed to enter, though.");                                                                yield return null;
      spr("CoolGuy_idle");  say("I know I won't make it in, but I'm content with being a regular here.");                                              yield return null;
      spr("CoolGuy_idle");  say("Anyway!");                                                                                                            yield return null;
    }
    if (Progress.Int("KnowCoolGuy") == 1) {
      spr("CoolGuy_idle");  say("Hey, it's you guys again!");                                                                                          yield return null;
    }
    if (Progress.Int("KnowCoolGuy") < 1) {
      spr("CoolGuy_idle");  say("Is this the first time you enter a tournament on the All Night PSYCARD channel?");                                    yield return null;
      spr("CoolGuy_idle");  say("The alternative rules, being on TV... I love it!");                                                                   yield return null;
    }
    // A value below 1 plays the first-time explanation, and any value of 1 or more gets the
    // shorter reminder.
    if (Progress.Int("PlayedExotic") < 1) {
      spr("CoolGuy_idle");  say("This time it's EXOTIC rules. It's easy! Basically some cards are missing, and there are only 2 skulls.");            yield return null;
    } else {
      spr("CoolGuy_idle");  say("Tonight we play by EXOTIC rules again!");                                                                             yield return null;
      spr("CoolGuy_idle");  say("Remember, some cards are missing and there are only 2 skulls. It's my second favorite ruleset.");                     yield return null;
    }

    spr("CoolGuy_idle");    say("Let's show the people at home what we've got!");                                                                    yield return null;
    spr("Nicebad_smile");   say("Yeah!");                                                                                                            yield return null;
    spr("Nicebad_idle");    say("I'm here too, just trying to rack up some points last minute. Haha!");                                               yield return null;

    // The counters change only after the greeting and rules lines, so those checks see the values
    // from before this visit.
    Progress.Add("PlayedExotic", 1);
    Progress.Add("KnowCoolGuy", 1);
    // Text and sprite are cleared and the fade out runs before the yield, so the intro is gone
    // before the next part. spr(null) is called once more after the yield.
    fadeout();
    say("");
    spr(null);
    yield return null;
    spr(null);

    // fadein(0f) runs only in this branch. When KnowSam is 0 or less, nothing fades back in before
    // the tournament call.
    if (Progress.Int("KnowSam") > 0) {
      fadein(0f);
      spr("Sam_cat");       say("Wait!");                                                                                                            yield return null;
      spr("Sam_smile");     say("I saw you all on TV and I remembered you from the cult! I want to play too!");                                       yield return null;
      spr("CoolGuy_down");  say("Cult...?");                                                                                                          yield return null;
      spr("A_annoyed");     say("How... How did you get here so fast?");                                                                               yield return null;
      spr("Sam_cat");       say("It's a miracle!");                                                                                                    yield return null;

      // Within each branch, all four flags pass identical arguments, so only KnowSam decides the
      // list. Above 0, the last two tokens are 4/0 8/16. Otherwise they are 4/16 12/-1.
      if (Alf)     { tournament("Exotic2Win", "Exotic2Lose", "-1/0 13/0 4/0 8/16",  25, 1, 25, 5); }
      if (Bee)     { tournament("Exotic2Win", "Exotic2Lose", "-1/0 13/0 4/0 8/16",  25, 1, 25, 5); }
      if (Sea)     { tournament("Exotic2Win", "Exotic2Lose", "-1/0 13/0 4/0 8/16",  25, 1, 25, 5); }
      if (AnyDee)  { tournament("Exotic2Win", "Exotic2Lose", "-1/0 13/0 4/0 8/16",  25, 1, 25, 5); }
    } else {
      if (Alf)     { tournament("Exotic2Win", "Exotic2Lose", "-1/0 13/0 4/16 12/-1", 25, 1, 25, 5); }
      if (Bee)     { tournament("Exotic2Win", "Exotic2Lose", "-1/0 13/0 4/16 12/-1", 25, 1, 25, 5); }
      if (Sea)     { tournament("Exotic2Win", "Exotic2Lose", "-1/0 13/0 4/16 12/-1", 25, 1, 25, 5); }
      if (AnyDee)  { tournament("Exotic2Win", "Exotic2Lose", "-1/0 13/0 4/16 12/-1", 25, 1, 25, 5); }
    }
  }
}
