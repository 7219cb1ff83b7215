/*
 * Reads the player's rank from Progress.Standings and plays one of two scenes. A rank below 8
 * leads to a long send-off and a tournament whose opponents are picked from the standings board.
 * Any other rank leads to a short Home scene that ends in sleep. Major6Result is reset to 0 first,
 * so a 1 left by an earlier Major6Lose run does not carry over. The send-off picks lines from the
 * Alf, Bee, Sea, Dee and ParrotD flags and from Know and Beat counters such as KnowAya, which
 * Major5 raises.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Major6 : Dialogue {
    public override IEnumerator Run() {

        // The rank is looked up by the name stored under Character, and only its position relative
        // to 8 matters below.
        int playerStanding = Progress.Standings.RankOf(Progress.String("Character"));
        // The reset runs before the first pause, so it holds from the first step. Major6Lose is
        // the code here that sets it to 1.
        Progress.Set("Major6Result", 0);

        // Ranks 0 through 7, or anything lower, take this branch. The else-if tests > 7, its exact
        // complement for an int, so exactly one branch runs. A rank of 8 gets the stay-home scene.
        if (playerStanding < 8) {

            music("Runner");
            bg("Home");

            say("");
            yield return null;
            spr("Friend_idle");
            say("Good luck. I'll watch you on TV.");
            yield return null;

            // These are independent ifs, not else-if, so each true flag adds its lines in this
            // order.
            if (Alf) {
                spr("A_idle");
                say("Ok.");
                yield return null;
            }
            if (Bee) {
                spr("B_smile");
                say("How about a kiss for good luck?");
                yield return null;
                spr("Friend_nonono");
                say("^Pass.");
                yield return null;
            }
            if (Sea) {
                spr("C_blush");
                say("Th-_Th-_Thanks!");
                yield return null;
            }
            if (Dee) {
                spr("D_smilefrantic");
                say("O-_ok... Thanks. Here I go... To a _huge televised tournament...");
                yield return null;
            }
            if (ParrotD) {
                spr("ParrotD_smile");
                say("Don't worry about me! I'll show them what a parrot can do!");
                yield return null;
            }

            // fadeout, the cleared line and sprite, and the switch to Studio are all issued in one
            // step. fadein comes only after the next pause.
            fadeout();
            say("");
            spr(null);
            bg("Studio");
            yield return null;
            fadein();

            say("");
            yield return null;

            // Each block has A, B, C or D sprites other than the flag's own speak. These ifs are
            // independent too.
            if (Alf) {
                spr("B_thumbsup");
                say("Take care out there and...");
                yield return null;
                spr("B_crazed");
                say("D_E_S_T_R_O_Y_ T_H_E_M.");
                yield return null;
                spr("C_annoyed");
                say("You making it in and not me... That really pisses me off!");
                yield return null;
                spr("C_win");
                say("So now you have to win, ok?");
                yield return null;
                spr("D_smile");
                say("We believe in you!");
                yield return null;


            }
            if (Bee) {
                spr("A_idle");
                say("I'm so glad you're on our side.");
                yield return null;
                spr("A_smile");
                say("You freakin' monster, hehe.");
                yield return null;
                spr("C_win");
                say("Show 'em what we're made of! No mercy!");
                yield return null;
                spr("D_smile");
                say("Remember that we love you!");
                yield return null;
            }
            if (Sea) {
                spr("A_idle");
                say("Uh... Great_ work. You're really good, you know.");
                yield return null;
                spr("B_smile");
                say("I always knew you were the strongest out of all of us.");
                yield return null;
                spr("B_evil");
                say("I can't wait to see you grind them all into dust!");
                yield return null;
                spr("D_smile");
                say("You're super cool!");
                yield return null;
            }
            if (Dee) {
                spr("A_idle");
                say("I don't know what to say. I made up that legendary player, but you're the real deal.");
                yield return null;
                spr("A_idle");
                say("Regardless of whether you win or lose, you're writing PsyCard history by even getting this far.");
                yield return null;
                spr("B_thumbsup");
                say("We're all so proud of you.");
                yield return null;
                spr("C_win");
                say("Yeah, we're...");
                yield return null;
                spr("C_woof");
                say("^Wait!_ I just remembered... You're not even psychic! That's super amazing!");
                yield return null;
            }
            if (ParrotD) {
                spr("A_idle");
                say("Man, maybe I should become a parrot too...");
                yield return null;
                spr("B_thumbsup");
                say("Congratulations on making the tournament, cutie!");
                yield return null;
                spr("C_win");
                say("Go out there and be the best parrot you can be!");
                yield return null;
            }
            // These three lines play for every flag. The checks that follow add a guest only when
            // that guest's Progress counter is above 0.
            spr("Nicebad_idle");
            say("It feels like yesterday I met you in my crummy shop...");
            yield return null;
            spr("Nicebad_smile");
            say("Good luck out there!");
            yield return null;
            spr("AwakeBlunda_smile");
            say("I'll try to stay awake for this.");
            yield return null;
            spr("Phoebe_smile");
            say("Don't worry, in a big tournament like this they always use fresh cards for every round!");
            yield return null;

            // This block tests BeatSaturnus > 0 and the Saturnus block further down tests < 1,
            // both with KnowSaturnus > 0. At most one of the two plays, each at a different point
            // in the lineup.
            if (Progress.Int("KnowSaturnus") > 0 && Progress.Int("BeatSaturnus") > 0) {
                spr("Saturnus_idle");
                say("I said you were special, didn't I?");
                yield return null;
                spr("Saturnus_muse");
                say("Special and cute.");
                yield return null;
                spr("Saturnus_rawr");
                say("Now fullfill your destiny and defeat the champion... Defeat Ur!");
                yield return null;
            }
            if (Progress.Int("KnowCoolGuy") > 0) {
                spr("CoolGuy_idle");
                say("Try to put on a good show!");
                yield return null;
            }
            if (Progress.Int("KnowFae") > 0) {
                spr("Fae_disgust");
                say("Guh... I can't believe you of all people made it in.");
                yield return null;
            }
            if (Progress.Int("KnowParrot") > 0) {
                spr("Parrot_idle");
                say("Squawk!");
                yield return null;
                // The ParrotD reply is nested inside the KnowParrot check, so it needs both to
                // hold.
                if (ParrotD) {
                    spr("ParrotD_smile");
                    say("Think I can't understand you? Better watch your mouth, Polly!");
                    yield return null;
                }
            }
            if (Progress.Int("KnowSofia") > 0) {
                spr("Sofia_what");
                say("You again...");
                yield return null;
                spr("BFia_win");
                say("You again...");
                yield return null;
            }
            if (Progress.Int("KnowSam") > 0) {
                spr("Sam_idle");
                say("I could really use some of that sweet prize money to rebuild our temple!");
                yield return null;
                spr("Sam_meh");
                say("What happened to it? Er._._._");
                yield return null;
                spr("Sam_cat");
                say("A miracle accident!");
                yield return null;
            }
            if (Progress.Int("KnowSaturnus") > 0 && Progress.Int("BeatSaturnus") < 1) {
                spr("Saturnus_muse");
                say("The stars hunger.");
                yield return null;
                spr("Saturnus_rawr");
                say("I won't let anyone stand in my way.");
                yield return null;
            }
            if (Progress.Int("KnowAya") > 0) {
                spr("Aya_surprised");
                say("Wow! Welcome to the real deal, a true tournament. Finally, huh?");
                yield return null;
                spr("Aya_win");
                say("Let's go all out!");
                yield return null;
                spr("Aya_crazy");
                say("LET'S BATTLE LIKE _C_R_A_Z_Y_!");
                yield return null;
            }

            // null is passed to music before the final Boss_idle line. The fadeout and pause after
            // it come just before the opponent list is built.
            music(null);
            spr(null);
            say("");
            yield return null;
            spr("Boss_idle");
            say("...");
            yield return null;

            fadeout();
            say("");
            yield return null;

            // Slots that no kept entry reaches keep the int default of 0.
            int[] opponents = new int[10];
            // The loop reads sortedBoard[0] through [9], so the list must hold at least 10 entries
            // or the indexing throws.
            List<Standings.Entry> sortedBoard = Progress.Standings.SortedByRank();
            int tempChara = 0;
            int ix = 0;
            for (int i = 0; i < 10; i++) {
                // Each name is mapped to a number. Entries at 3 or below, or exactly 15, are
                // skipped, and kept ones are packed to the front of opponents in board order. ix
                // counts the kept entries and cannot pass 10, the array length, since there are
                // only ten iterations.
                tempChara = BattleDatabase.FindCharacterInt(sortedBoard[i].Name);
                if (tempChara > 3 && tempChara != 15) {
                    opponents[ix] = tempChara;
                    ix++;
                }
            }

            // Only opponents[0] to [6] are used, in the order 2, 5, 1, 6, 4, 3, 0. Board numbers
            // 1, 7, 15, 9, 12, 3, 5, 11, 8, 6 keep 7, 9, 12, 5, 11, 8, 6 and give "-1/0 12/2 8/2
            // 9/2 6/-1 11/-1 5/-1 7/18". If fewer than seven entries are kept, 0 fills the missing
            // slots.
            tournament(
                "Major6Win",
                "Major6Lose",
                "-1/0 " + opponents[2] + "/2 " + opponents[5] + "/2 " + opponents[1] + "/2 " + opponents[6] + "/-1 " + opponents[4] + "/-1 " + opponents[3] + "/-1 " + opponents[0] + "/18",
                40, 0, 1000, 0);
        }

        else if (playerStanding > 7) {
            // Player doesn't make it into tournament
            bg("Home");

            // This branch sets no music and writes nothing to Progress, so Major6Result stays at
            // the 0 set above.
            say("");
            yield return null;
            spr("Friend_idle");
            say("Oh, cheer up, you guys.");
            yield return null;
            spr("Friend_idle");
            say("Of course you didn't make it into the corpocity-national tournament!");
            yield return null;
            spr("Friend_idle");
            say("I never expected you to. I just wanted you to get out of the house every now and then.");
            yield return null;
            spr("C_idle");
            say("Hehe... Yeah. We had fun.");
            yield return null;
            // This is the only flag-dependent line in this branch, and ParrotD swaps both the
            // sprite and the text.
            if (!ParrotD) {
                spr("D_idle");
                say("But I'm relieved it's over.");
                yield return null;
            }
            else {
                spr("ParrotD_smile");
                say("At least I got this cool beak.");
                yield return null;
            }
            spr("B_idle");
            say("It was pretty tiring.");
            yield return null;
            spr("A_idle");
            say("Still... I really would have liked to enter that tournament...");
            yield return null;
            spr("Friend_idle");
            say("I'll order some pizza, so let's just stay up and watch TV.");
            yield return null;
            // No yield follows sleep, so the enumerator ends on this step.
            fadeout();
            say("");
            sleep();
        }
    }
}
