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

    if      (Alf)      { spr("A_annoyed");  say("Oh, you're right.");                                yield return null; }
    else if (Sea)      { spr("C_annoyed");  say("Read my mind all you want, it won't help you at all!"); yield return null;
                         spr("C_win");      say("I'll just think in code!");                         yield return null; }
    else if (Dee)      { spr("D_idle");     say("H-Ha! It's pointless to read my mind anyway! I think..."); yield return null; }
    else if (ParrotD)  { spr("ParrotD_smile"); say("I'll just think in parrot. That should confuse her!"); yield return null; }

    if (Progress.Int("KnowSaturnus") > 0) {
      if (Progress.Int("BeatSaturnus") > 0) {
        spr("Saturnus_idle");   say("Better watch out for that woman.");                        yield return null;
        spr("Saturnus_muse");   say("There's no doubt she was born under an evil star.");       yield return null;
        spr("Saturnus_idle");   say("But I know you can do it!");                                yield return null;
      } else {
        spr("Saturnus_idle");   say("Maybe you should worry about me first.");                   yield return null;
      }
    }

    Progress.Add("KnowAya", 1);
    fadeout();
    say("");
    yield return null;

    if (Alf) { tournament("Major5Win", "Major5Lose", "-1/0 5/1 18/0 2/-1 12/-1 9/18 14/-1 16/-1", 30, 0, 100, 50); }
    if (Bee) { tournament("Major5Win", "Major5Lose", "-1/0 5/1 18/0 2/-1 12/-1 9/18 14/-1 16/-1", 30, 0, 100, 50); }
    if (Sea) { tournament("Major5Win", "Major5Lose", "-1/0 5/1 18/0 0/-1 12/-1 9/18 14/-1 16/-1", 30, 0, 100, 50); }
    if (AnyDee) { tournament("Major5Win", "Major5Lose", "-1/0 5/1 18/0 2/-1 12/-1 9/18 14/-1 16/-1", 30, 0, 100, 50); }
  }
}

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

    Progress.Add("MajorWins", 1);
    Progress.Set("BeatAya", 1);
    fadeout();
    sleep();
  }
}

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

public class Exotic2 : Dialogue {
  public override IEnumerator Run () {
    music("LetsDoThis");
    bg("Studio");
    say("");
    yield return null;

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
    if (Progress.Int("PlayedExotic") < 1) {
      spr("CoolGuy_idle");  say("This time it's EXOTIC rules. It's easy! Basically some cards are missing, and there are only 2 skulls.");            yield return null;
    } else {
      spr("CoolGuy_idle");  say("Tonight we play by EXOTIC rules again!");                                                                             yield return null;
      spr("CoolGuy_idle");  say("Remember, some cards are missing and there are only 2 skulls. It's my second favorite ruleset.");                     yield return null;
    }

    spr("CoolGuy_idle");    say("Let's show the people at home what we've got!");                                                                    yield return null;
    spr("Nicebad_smile");   say("Yeah!");                                                                                                            yield return null;
    spr("Nicebad_idle");    say("I'm here too, just trying to rack up some points last minute. Haha!");                                               yield return null;

    Progress.Add("PlayedExotic", 1);
    Progress.Add("KnowCoolGuy", 1);
    fadeout();
    say("");
    spr(null);
    yield return null;
    spr(null);

    if (Progress.Int("KnowSam") > 0) {
      fadein(0f);
      spr("Sam_cat");       say("Wait!");                                                                                                            yield return null;
      spr("Sam_smile");     say("I saw you all on TV and I remembered you from the cult! I want to play too!");                                       yield return null;
      spr("CoolGuy_down");  say("Cult...?");                                                                                                          yield return null;
      spr("A_annoyed");     say("How... How did you get here so fast?");                                                                               yield return null;
      spr("Sam_cat");       say("It's a miracle!");                                                                                                    yield return null;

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
