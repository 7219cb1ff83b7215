using System.Collections;

public class Major4 : Dialogue {
  public override IEnumerator Run () {
    bg("Studio");
    say("");
    yield return null;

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

    music("Strange");
    spr(null);
    say("");
    yield return null;

    spr("C_annoyed");
    say("Being two people... That's like... Some kind of cheating!");
    yield return null;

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

    Progress.Add("KnowSofia", 1);
    fadeout();
    say("");
    yield return null;

    tournament(
      "Major4Win", "Major4Lose",
      "-1/0 6/1 17/0 12/-1 16/16 12/-1 4/-1 13/-1",
      30, 0, 100, 50
    );
  }
}

public class Major4Win : Dialogue {
  public override IEnumerator Run () {
    music("Waltz");
    bg("Studio");
    say("");
    yield return null;
    Progress.Add("MajorWins", 1);

    if      (Alf)      { spr("A_idle");     say("I may be trash, but I still beat you both.");       yield return null; }
    else if (Bee)      { spr("B_idle");     say("Over already? It was fun while it lasted.");        yield return null;
                         spr("B_smile");    say("Better luck next time, you two.");                  yield return null; }
    else if (Sea)      { spr("C_win");      say("Who's trash now, cheater!?");                       yield return null; }
    else if (Dee)      { spr("D_smile");    say("I think I'm getting the hang of this.");            yield return null; }
    else if (ParrotD)  { spr("ParrotD_smile");    say("These parrot powers are amazing.");      yield return null; }

    if (ParrotD) {
      spr("ParrotD_idle");
      say("And you!_ If you want your clone to stick around you should be nicer to her.");
      yield return null;
    } else {
      spr("D_idle");
      say("And you! Y-_You should really treat your clone better.");
      yield return null;
    }

    spr("Sofia_pout");    say("What? I'm not the original, you dork. I'm the clone.");        yield return null;
    spr("BFia_idle");     say("We take turns being the bossy one.");                          yield return null;
    spr("Sofia_what");    say("Quiet.");                                                      yield return null;
    spr("Sofia_win");     say("Thanks for your pathetic concern, but my clonee and I are getting along just fine."); yield return null;
    spr("Sofia_idle");    say("We're the closest friends imaginable.");                       yield return null;
    spr("Sofia_win");     say("Come on, loser. We're going home.");                           yield return null;
    spr("BFia_anticipation"); say("...");                                                     yield return null;

    sprchr("idle");       say("Hm... A clone, eh?");                                          yield return null;

    if      (Alf)      { spr("A_idle");     say("We could split living costs and chores..."); yield return null;
                         spr("C_annoyed");  say("Your living costs are zero and you never do any chores! Our troubles would just double!"); yield return null;
                         spr("A_shock");    say("We could take turns going to work. Same pay, half the work!"); yield return null;
                         spr("C_angry");    say("You've never worked a day in your life!");     yield return null; }
    else if (Bee)      { spr("B_evil");     say("We could take turns being mean and...");       yield return null;
                         spr("B_worried");  say("Oh, wait. That's what they're already doing."); yield return null; }
    else if (Sea)      { spr("C_woof");     say("That would DOUBLE MY POWER!");                 yield return null;
                         spr("A_annoyed");  say("Is that really how it works?");                yield return null; }
    else if (Dee)      { spr("D_idle");     say("It's sad to say but... I don't think that would improve my life at all..."); yield return null; }
    else if (ParrotD)  { spr("ParrotD_smile");    say("No, I think becoming a parrot is enough playing god for a while."); yield return null; }

    fadeout();
    sleep();
  }
}

public class Major4Lose : Dialogue {
  public override IEnumerator Run () {
    music("Waltz");
    bg("Studio");
    say("");
    yield return null;

    if      (Alf)      { spr("A_idle");   say("Aw, man...");                                     yield return null; }
    else if (Bee)      { spr("B_idle");   say("Oh well...");                                     yield return null; }
    else if (Sea)      { spr("C_win");    say("I can't believe I lost to that double entry cheater!"); yield return null; }
    else if (Dee)      { spr("D_smile");  say("Sigh... I guess I can't expect to win.");         yield return null; }
    else if (ParrotD)  { spr("ParrotD_idle");  say("My parrot powers weren't enough.");          yield return null; }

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

    spr("Sofia_pout");    say("What? I'm not the original, you dork. I'm the clone.");        yield return null;
    spr("BFia_idle");     say("We take turns being the bossy one.");                          yield return null;
    spr("Sofia_what");    say("Quiet.");                                                      yield return null;
    spr("Sofia_win");     say("Thanks for your pathetic concern, but my clonee and I are getting along just fine."); yield return null;
    spr("Sofia_idle");    say("We're the closest friends imaginable.");                       yield return null;
    spr("Sofia_win");     say("Come on, loser. We're going home.");                           yield return null;
    spr("BFia_anticipation"); say("...");                                                     yield return null;

    sprchr("idle");       say("Hm... A clone, eh?");                                          yield return null;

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

public class Graveyard1 : Dialogue {
  public override IEnumerator Run () {
    music("Cult");
    bg("CultSanctum");
    say("");
    yield return null;

    sprchr("idle");                 say("What the...");                                                               yield return null;
    spr("A_annoyed");               say("This is a bit unsettling.");                                                 yield return null;
    if (ParrotD) { spr("ParrotD_idle"); } else { spr("D_nervous"); }
                                   say("This can't be the right place!");                                             yield return null;
    spr("B_evil");                  say("It's a bit odd, but strangely cozy.");                                       yield return null;
    spr("C_woof");                  say("Augh! What's wrong with Bees?!");                                            yield return null;
    spr("B_evil");                  say("What?");                                                                     yield return null;
    spr("A_shock");                 say("You look a bit._._._ menacing.");                                            yield return null;
    spr("B_crazed");                say("Don't be silly!");                                                           yield return null;
    spr("A_shock");                 say("It got worse!");                                                             yield return null;
    spr("C_annoyed");               say("It must be this awful place! It's resonating with him somehow!");            yield return null;
    spr("B_evil");                  say("Yeah, yeah, very funny. Let's find someone in charge and get started.");     yield return null;

    spr("Sam_idle");                say("Can I help you?");                                                           yield return null;
    spr("B_evil");                  say("We want to sign up!");                                                       yield return null;
    spr("Sam_idle");                say("For our cult?");                                                             yield return null;
    spr("A_annoyed");               say("No._._. For the PsyCard tournament.");                                       yield return null;
    spr("Sam_smile");               say("Oh!");                                                                       yield return null;
    spr("Sam_smile");               say("Great, we needed more sacrifices!");                                         yield return null;
    if (ParrotD) { spr("ParrotD_idle"); } else { spr("D_nervous"); }
                                   say("S_-Sacrifices?!");                                                            yield return null;
    spr("Sam_idle");                say("That's just what we call the contestants here.");                            yield return null;
    spr("B_evil");                  say("I love that!");                                                              yield return null;
    spr("C_angry");                 say("Don't worry, guys. Just stay near me.");                                     yield return null;
    spr("A_annoyed");               say("Just bring out the cards already.");                                         yield return null;
    spr("Sam_idle");                say("We play with custom rules called GRAVEYARD.");                               yield return null;
    spr("Sam_idle");                say("The cards have no color, and there's an extra skull card.");                 yield return null;
    spr("Sam_idle");                say("We found that ruleset to be the most conductive for feeding our god.");      yield return null;

    Progress.Add("PlayedGraveyard", 1);
    Progress.Add("KnowSam", 1);
    fadeout();
    say("");
    yield return null;

    if (Alf) { tournament("Graveyard1Win", "Graveyard1Lose", "-1/0 20/0 3/-1 8/16", 20, 3, 25, 5); }
    if (Bee) { tournament("Graveyard1Win", "Graveyard1Lose", "-1/0 20/0 0/-1 8/16", 20, 3, 25, 5); }
    if (Sea) { tournament("Graveyard1Win", "Graveyard1Lose", "-1/0 20/0 0/-1 8/16", 20, 3, 25, 5); }
    if (AnyDee) { tournament("Graveyard1Win", "Graveyard1Lose", "-1/0 20/0 0/-1 8/16", 20, 3, 25, 5); }
  }
}

public class Graveyard1Lose : Dialogue {
  public override IEnumerator Run () {
    music("Cult");
    bg("CultSanctum");
    say("");
    yield return null;

    spr("Sam_idle");                          say("Hehe. Don't feel bad, most people don't do very well the first time with new rules."); yield return null;
    spr("Sam_idle");                          say("But the important thing is that Lord Pslurath got to feed.");         yield return null;
    if (ParrotD) { spr("ParrotD_idle"); } else { spr("D_nervous"); }
                                             say("Huh? And we're still alive?");                                        yield return null;
    spr("Sam_idle");                          say("Of course! Lord Pslurath, praise be its name, only feeds on intense psychic energy."); yield return null;
    spr("A_idle");                            say("And this Pslurath, that's the thing over there?");                    yield return null;

    spr(null); say(""); yield return null;
    spr("Sam_cat");                           say("Yeah!");                                                              yield return null;
    spr("C_idle");                            say("Why is it locked up?");                                               yield return null;
    spr("Sam_meh");                           say("Sigh... Because of the government. They have all these guidelines and rules..."); yield return null;
    spr("Sam_meh");                           say("We're not even allowed to pet it without a weeklong quarantine afterward."); yield return null;
    spr("B_evil");                            say("Aw...");                                                              yield return null;
    spr("Sam_cat");                           say("(But I do it anyway!)");                                              yield return null;
    spr("A_idle");                            say("Let's go home...");                                                   yield return null;
    spr("C_smile");                           say("Yeah...");                                                            yield return null;

    spr("Sam_smile");                         say("Oh! If you have nightmares for a while, that's perfectly normal!");   yield return null;
    spr("C_woof");                            say("Hurry!");                                                             yield return null;

    fadeout();
    sleep();
  }
}

public class Graveyard1Win : Dialogue {
  public override IEnumerator Run () {
    music("Cult");
    bg("CultSanctum");
    say("");
    yield return null;

    spr("Sam_meh");     say("Ugnh... I lost in front of Lord Pslurath...");                                       yield return null;
    spr("Sam_idle");    say("But the important thing is that it got to feed.");                                   yield return null;
    if (ParrotD) { spr("ParrotD_idle"); } else { spr("D_nervous"); }
                       say("Huh? And we're still alive?");                                                       yield return null;
    spr("Sam_idle");    say("Of course! Lord Pslurath, praise be its name, only feeds on intense psychic energy."); yield return null;
    spr("A_idle");      say("And this Pslurath, that's the thing over there?");                                   yield return null;

    spr(null); say(""); yield return null;
    spr("Sam_cat");     say("Yeah!");                                                                             yield return null;
    spr("C_idle");      say("Why is it locked up?");                                                              yield return null;
    spr("Sam_meh");     say("Sigh... Because of the government. They have all these guidelines and rules...");    yield return null;
    spr("Sam_meh");     say("We're not even allowed to pet it without a weeklong quarantine afterward.");          yield return null;
    spr("B_evil");      say("Aw...");                                                                             yield return null;
    spr("Sam_cat");     say("(But I do it anyway!)");                                                             yield return null;
    spr("A_idle");      say("Let's go home...");                                                                  yield return null;
    spr("C_smile");     say("Yeah...");                                                                           yield return null;

    spr("Sam_smile");   say("Oh! If you have nightmares for a while, that's perfectly normal!");                  yield return null;
    spr("C_woof");      say("Hurry!");                                                                            yield return null;

    fadeout();
    sleep();
  }
}
