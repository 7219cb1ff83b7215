/*
 * Runs a street scene as a coroutine in which the player picks one of three tournaments, and each
 * pick changes the background and music, plays its own exchange and ends in a tournament call. In
 * all three branches the first two tournament arguments are both "BonusOver", so a win and a loss
 * pass the same scene name. Each say or choose is followed by yield return null, which suspends
 * the coroutine until whatever drives it asks for the next step. The character flags ParrotD, Alf,
 * Bee, Sea and AnyDee choose which party members speak, and in the third branch they also choose
 * the opponent list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bonus : Dialogue {
    public override IEnumerator Run() {

        // Various dialouge pops up depending on player choice.

        music("Strange");
        bg("Street");

        // An empty line followed by a yield gives one step with the new background and music
        // before the first spoken line.
        say("");
        yield return null;
        sprchr("idle");
        say("Hm. I've never been in this part of the corpocity before.");
        yield return null;
        spr("A_idle");
        say("There's supposed to be multiple small tournaments around here tonight.");
        yield return null;
        spr("A_annoyed");
        say("Let's see...");
        yield return null;
        spr("A_annoyed");
        say("They all sound terrible.");
        yield return null;
        spr("A_annoyed");
        say("They really seem thrown together at the last moment.");
        yield return null;
        spr("A_annoyed");
        say("It's either one of these, I guess.");
        // Three labels are offered, but the branches below test choice only against 0 and 1, so
        // any other value, including 2 for the third label, takes the final else branch.
        choose("Random Tournament", "Candy Super Prize", "SnakeCorp Tournament");
        yield return null;
        if (choice == 0) {     
            // Each branch repeats the same changeover: fade out, clear text and sprite, switch
            // background, yield once, then set the branch's music and fade back in, so the new
            // place is in view before its first line.
            fadeout();
            say("");
            spr(null);
            bg("CharityDrive");
            yield return null;
            music("Shady");
            fadein();

            say("");
            yield return null;
            spr("A_idle");
            say("Wow... I don't recognize anyone here.");
            yield return null;
            spr("A_annoyed");
            say("It's nothing but a bunch of randos.");
            yield return null;
            // The opponent string here holds four space-separated "a/b" tokens, and the four
            // numbers after it differ per branch: 15, 0, 20, 5 here, 30, 2, 30, 10 for the candy
            // prize and 20, 0, 40, 10 for the third choice.
            tournament("BonusOver", "BonusOver", "-1/0 21/0 21/0 21/2", 15, 0, 20, 5);
        }
        else if (choice == 1) {
            fadeout();
            say("");
            spr(null);
            bg("Studio");
            yield return null;
            music("Candy");
            fadein();

            say("");
            yield return null;
            spr("B_idle");
            say("Uh-oh.");
            yield return null;
            spr("Wasp_smile");
            say("Woop! Lil' bro! You don't live around here!");
            yield return null;
            spr("C_idle");
            say("Your... sibling?");
            yield return null;
            spr("B_idle");
            say("Mm-hm.");
            yield return null;
            spr("A_idle");
            say("That's some look there.");
            yield return null;
            spr("Wasp_idle");
            say("I had my hair replaced with candy!");
            yield return null;
            spr("Wasp_idle");
            say("Taste?!");
            yield return null;
            // ParrotD decides which version of the fourth party member answers, and the else gives
            // the other version its own two lines.
            if (ParrotD) {
                spr("ParrotD_idle");
                say("If you insist.");
                yield return null;
                spr("ParrotD_smile");
                say("It's good.");
                yield return null;
            }
            else {
                spr("D_smile");
                say("I-If it's ok... Just a bit...");
                yield return null;
                spr("D_smile");
                say("Mmm.");
                yield return null;
            }
            spr("A_idle");
            say("Won't you run out of hair if you keep letting people lick it?");
            yield return null;
            spr("Wasp_smile");
            say("It'll grow back! That gene-altering stuff they do over at GENEUS CORP is amazing!");
            yield return null;
            // This check has no else, so without ParrotD the high-five exchange is skipped and the
            // scene goes straight to the candy line.
            if (ParrotD) {
                spr("ParrotD_idle");
                say("Sure is! Mutant high five!");
                yield return null;
                spr("Wasp_smile");
                say("Yeeeeah! Whap!");
                yield return null;
            }
            spr("Wasp_idle");
            say("Of course, I need to eat lots of candy for that.");
            yield return null;
            spr("Wasp_idle");
            say("That's why I'm here! To win the grand candy prize! Wooh!");
            yield return null;
            spr("B_idle");
            say("...");
            yield return null;
            tournament("BonusOver", "BonusOver", "-1/0 20/1 22/2 12/-1", 30, 2, 30, 10);
        }
        else {
            fadeout();
            say("");
            spr(null);
            bg("CorpRemar");
            yield return null;
            music("Alien");
            fadein();

            say("");
            yield return null;

            sprchr("idle");
            say("Um, hello? We read you get 20 crowns for participating in a tournament here.");
            yield return null;
            spr("B_idle");
            say("I'll use it to buy my last ice cream of the year.");
            yield return null;
            spr("A_idle");
            say("Who buys ice cream in the middle of winter?");
            yield return null;
            spr("B_idle");
            say("May I remind you we haven't had a summer in 3 years, and it was terrible.");
            yield return null;
            spr("C_annoyed");
            say("Don't remind me! All the wasteland insects waking up, and the poisonous flowers...");
            yield return null;
            spr("Helios_idle");
            say("Hey! Who are these losers?");
            yield return null;
            spr("A_idle");
            say("We're from the better part of town.");
            yield return null;
            spr("Hedvig_idle");
            say("Helios, do not infect those brains with your words. They are fresh. I like them fresh.");
            yield return null;
            spr("Helios_idle");
            say("Right. Let's just sign 'em up and knock 'em down!");
            yield return null;
            spr("Idun_idle");
            say("...");
            yield return null;
            // The flags are tested with separate ifs, so each flag that is true makes its own
            // call. The eight-token lists share 12/-1, and their other tokens ending in /-1 hold
            // three of the values 0 to 3. The value left out differs per flag: 0 for Alf, 1 for
            // Bee, 2 for Sea and 3 for AnyDee.
            if (Alf) {
                tournament(
                    "BonusOver",
                    "BonusOver",
                    "-1/0 23/0 3/-1 24/0 12/-1 1/-1 25/2 2/-1",
                    20, 0, 40, 10);
            }
            if (Bee) {
                tournament(
                    "BonusOver",
                    "BonusOver",
                    "-1/0 23/0 3/-1 24/0 12/-1 0/-1 25/2 2/-1",
                    20, 0, 40, 10);
            }
            if (Sea) {
                tournament(
                    "BonusOver",
                    "BonusOver",
                    "-1/0 23/0 3/-1 24/0 12/-1 1/-1 25/2 0/-1",
                    20, 0, 40, 10);
            }
            if (AnyDee) {
                tournament(
                    "BonusOver",
                    "BonusOver",
                    "-1/0 23/0 0/-1 24/0 12/-1 1/-1 25/2 2/-1",
                    20, 0, 40, 10);
            }
        }
    }
}
