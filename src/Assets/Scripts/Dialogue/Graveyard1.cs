/*
 * Introduces the cult temple and its GRAVEYARD ruleset through a fixed run of lines between the
 * party and Sam, with ParrotD choosing the fourth member's sprite. The PlayedGraveyard and KnowSam
 * counters are then updated, and a tournament starts with Graveyard1Win and Graveyard1Lose as its
 * first two arguments. KnowSam is the counter that Exotic2 and its result scenes test to bring Sam
 * back.
 */
using System.Collections;

public class Graveyard1 : Dialogue {
  public override IEnumerator Run () {
    music("Cult");
    bg("CultSanctum");
    say("");
    yield return null;

    sprchr("idle");                 say("What the...");                                                               yield return null;
    spr("A_annoyed");               say("This is a bit unsettling.");                                                 yield return null;
    // Only the sprite depends on ParrotD. The say on the next line runs in both cases, so the
    // words are the same whichever sprite shows.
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

    // The counters are updated before the tournament call, so they count this visit whatever its
    // result.
    Progress.Add("PlayedGraveyard", 1);
    Progress.Add("KnowSam", 1);
    // No fadein follows before the tournament call.
    fadeout();
    say("");
    yield return null;

    // Alf's list has 3/-1 as its third token, while Bee, Sea and AnyDee get 0/-1. The other tokens
    // and the four numbers are the same for all, and the flags are tested with separate ifs.
    if (Alf) { tournament("Graveyard1Win", "Graveyard1Lose", "-1/0 20/0 3/-1 8/16", 20, 3, 25, 5); }
    if (Bee) { tournament("Graveyard1Win", "Graveyard1Lose", "-1/0 20/0 0/-1 8/16", 20, 3, 25, 5); }
    if (Sea) { tournament("Graveyard1Win", "Graveyard1Lose", "-1/0 20/0 0/-1 8/16", 20, 3, 25, 5); }
    if (AnyDee) { tournament("Graveyard1Win", "Graveyard1Lose", "-1/0 20/0 0/-1 8/16", 20, 3, 25, 5); }
  }
}
