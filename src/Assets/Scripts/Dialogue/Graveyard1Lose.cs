/*
 * Plays the aftermath of losing the GRAVEYARD tournament. Sam consoles the party, then one step
 * shows no sprite and no text while they look at the locked-up creature, and a fixed exchange runs
 * to the fade out. It shares all but its first two lines with Graveyard1Win and updates no
 * Progress counter, so here a loss and a win differ only in dialogue.
 */
using System.Collections;

public class Graveyard1Lose : Dialogue {
  public override IEnumerator Run () {
    music("Cult");
    bg("CultSanctum");
    say("");
    yield return null;

    spr("Sam_idle");                          say("Hehe. Don't feel bad, most people don't do very well the first time with new rules."); yield return null;
    spr("Sam_idle");                          say("But the important thing is that Lord Pslurath got to feed.");         yield return null;
    // The sprite depends on ParrotD, and the say on the following line runs either way.
    if (ParrotD) { spr("ParrotD_idle"); } else { spr("D_nervous"); }
                                             say("Huh? And we're still alive?");                                        yield return null;
    spr("Sam_idle");                          say("Of course! Lord Pslurath, praise be its name, only feeds on intense psychic energy."); yield return null;
    spr("A_idle");                            say("And this Pslurath, that's the thing over there?");                    yield return null;

    // spr(null) with an empty line makes one step with no sprite and no text before Sam answers
    // "Yeah!".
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

    // fadeout then sleep end the scene, as in the other result scenes.
    fadeout();
    sleep();
  }
}
