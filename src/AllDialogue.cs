using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Data file is just code.
// Contains all the scripted, over-the-top content of the dialogue scenes.

public class Exotic2Lose : Dialogue {
    public override IEnumerator Run() {

        music("Morning");
        bg("Studio");

        say("");
        yield return null;
        if (Progress.Int("KnowSam") < 1) {
            spr("CoolGuy_idle");
            say("I was beaten by this guy!");
            yield return null;

            spr("Nicebad_idle");
            say("Haha.");
            yield return null;
            spr("Nicebad_idle");
            say("To be honest, even with this win I probably won't have enough points to enter the King of Psycard.");
            yield return null;
            spr("Nicebad_idle");
            say("Maybe I should have let one of you people win...");
            yield return null;

            if (Alf) {
                spr("A_idle");
                say("Don't ever say that. It's our duty to play our best!");
                yield return null;
            }
            else if (Bee) {
                spr("B_idle");
                say("Don't be silly.");
                yield return null;
            }
            else if (Sea) {
                spr("C_angry");
                say("I wouldn't want to win like that, you idiot!");
                yield return null;
            }
            else if (Dee) {
                spr("D_idle");
                say("...");
                yield return null;
            }
            else if (ParrotD) {
                spr("ParrotD_idle");
                say("I didn't medically alter my DNA to play fake matches!");
                yield return null;
            }
            
            spr("CoolGuy_idle");
            say("We're happy for you!");
            yield return null;
        }
        if (Progress.Int("KnowSam") > 0) {
            spr("Sam_idle");
            say("I'll pray to Pslurath that we'll get to play together again!");
            yield return null;
            spr("Sam_idle");
            say("Or you could just visit me at the cult. It's a good chance I'll be there.");
            yield return null;
            spr("Sam_cat");
            say("Since we need special permission to leave the temple, and all!");
            yield return null;
            Progress.Add("EventSam", 1);
        }

        // End

        fadeout();
        sleep();
    }
}

public class Bonus : Dialogue {
    public override IEnumerator Run() {

        // Various dialouge pops up depending on player choice.

        music("Strange");
        bg("Street");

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
        choose("Random Tournament", "Candy Super Prize", "SnakeCorp Tournament");
        yield return null;
        if (choice == 0) {     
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

public class BonusOver : Dialogue {
    public override IEnumerator Run() {
        music("Strange");
        bg("Street");
        say("");
        yield return null;

        sprchr("idle");
        say("Let's just head home...");
        yield return null;
        fadeout();
        sleep();
    }
}

public class Large2 : Dialogue {
    public override IEnumerator Run() {
        
        // Last Chance.

        music("Setup");
        bg("CharityDrive");

        say("");
        yield return null;

        sprchr("idle");
        say("This is it. The last tournament before the King of Psycard.");
        yield return null;
        spr("A_annoyed");
        say("There's a lot of people here.");
        yield return null;

        if (Progress.Int("KnowSaturnus") > 0) {
            if(Progress.Int("BeatSaturnus") > 0) {
                spr("Saturnus_idle");
                say("And everyone is desperate to get ranking points to secure a spot at the KoP.");
                yield return null;
                spr("Saturnus_muse");
                say("It'll be tough.");
                yield return null;
                spr("Saturnus_idle");
                say("But the stars will guide us, you and me. We're special!");
                yield return null;
            }
            else {
                spr("Saturnus_idle");
                say("Listen... You can't fight fate.");
                yield return null;
                spr("Saturnus_idle");
                say("I'm sure the stars have something else in mind for you, but not PsyCard.");
                yield return null;
                spr("Saturnus_muse");
                say("I will be the one to outshine Ur as the King of Psycard!");
                yield return null;
                spr("Saturnus_rawr");
                say("It's time for him to burn out and fade away!");
                yield return null;
            }
        }
        else {
            spr("Nicebad_idle");
            say("Sure is!");
            yield return null;
            spr("Nicebad_idle");
            say("I go to Last Chance every year, even though I never have any hope of entering the King of Psycard.");
            yield return null;
            spr("Nicebad_smile");
            say("I'm just here for the exciting mood! The tension!");
            yield return null;
        }

        Progress.Add("PlayedLarge", 1);
        fadeout();
        say("");
        yield return null;
        tournament(
            "Large2Win",
            "Large2Lose",
            "-1/0 16/0 5/0 8/0 17/0 4/-1 7/0 11/0",
            25, 4, 40, 5);
    }
}

public class Large2Lose : Dialogue {
    public override IEnumerator Run() {

        music("Setup");
        bg("CharityDrive");

        say("");
        yield return null;

        if (Progress.Int("KnowSaturnus") > 0 && Progress.Int("BeatSaturnus") > 0) {
            spr("Saturnus_meh");
            say("Well, that was a bit disappointing.");
            yield return null;
            spr("Saturnus_pout");
            say("I can't stand seeing people I lost to lose.");
            yield return null;
            spr("Saturnus_meh");
            say("That makes me some kind of double loser.");
            yield return null;
        }
        else {
            spr("Nicebad_sad");
            say("Sorry, pal.");
            yield return null;
            spr("Nicebad_idle");
            say("But the Last Chance is a tough tournament.");
            yield return null;
            spr("Nicebad_idle");
            say("And Ur is just going to win King of Psycard anyway, haha.");
            yield return null;
        }
        
        fadeout();
        sleep();
    }
}

public class Large2Win : Dialogue {
    public override IEnumerator Run() {

        music("Setup");
        bg("CharityDrive");

        say("");
        yield return null;

        if (Progress.Int("KnowSaturnus") > 0 && Progress.Int("BeatSaturnus") > 0) {
            spr("Saturnus_muse");
            say("Hehe.");
            yield return null;
            spr("Saturnus_idle");
            say("I knew my loss wasn't in vain. You'll be the champion of the stars.");
            yield return null;
            spr("Saturnus_rawr");
            say("I trust you to dethrone Ur at the King of Psycard! Only you can do it!");
            yield return null;
        }
        else {
            spr("Nicebad_smile");
            say("Wasn't that exciting? Everyone was so pumped!");
            yield return null;
            spr("Nicebad_idle");
            say("And you won!");
            yield return null;
            spr("Nicebad_idle");
            say("I bet you'll have no problem qualifying for the King of Psycard now!");
            yield return null;
        }
       
        fadeout();
        sleep();
    }
}

public class Major6 : Dialogue {
    public override IEnumerator Run() {

        int playerStanding = Progress.Standings.RankOf(Progress.String("Character"));
        Progress.Set("Major6Result", 0);

        if (playerStanding < 8) {

            music("Runner");
            bg("Home");

            say("");
            yield return null;
            spr("Friend_idle");
            say("Good luck. I'll watch you on TV.");
            yield return null;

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

            fadeout();
            say("");
            spr(null);
            bg("Studio");
            yield return null;
            fadein();

            say("");
            yield return null;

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

            int[] n = new int[10];
            List<Standings.Entry> sortedBoard = Progress.Standings.SortedByRank();
            int tempChara = 0;
            int ix = 0;
            for (int i = 0; i < 10; i++) {
                tempChara = BattleDatabase.FindCharacterInt(sortedBoard[i].Name);
                if (tempChara > 3 && tempChara != 15) {
                    n[ix] = tempChara;
                    ix++;
                }
            }

            tournament(
                "Major6Win",
                "Major6Lose",
                "-1/0 " + n[2] + "/2 " + n[5] + "/2 " + n[1] + "/2 " + n[6] + "/-1 " + n[4] + "/-1 " + n[3] + "/-1 " + n[0] + "/18",
                40, 0, 1000, 0);
        }

        else if (playerStanding > 7) {
            // Player doesn't make it into tournament
            bg("Home");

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
            fadeout();
            say("");
            sleep();
        }
    }
}

public class Major6Win : Dialogue {
    public override IEnumerator Run() {
        bg("Home");
        say("");
        yield return null;

        if (Alf || Bee) {
            spr("Friend_idle");
            say("Wow. He really did it.");
            yield return null;
        }
        else {
            spr("Friend_idle");
            say("Wow. She really did it.");
            yield return null;
        }

        Progress.Set("Major6Result", 10);
        fadeout();
        sleep();
    }
}

public class Major6Lose : Dialogue {
    public override IEnumerator Run() {
        bg("Home");
        say("");
        yield return null;
        spr("Friend_idle");
        say("Oh, cheer up you guys.");
        yield return null;
        spr("Friend_idle");
        say("Of course you didn't win the corpocity-national tournament!");
        yield return null;
        spr("Friend_idle");
        say("It's amazing you even made it in!");
        yield return null;
        spr("C_idle");
        say("Yeah.");
        yield return null;
        if (!ParrotD) {
            spr("D_idle");
            say("I'm just relieved it's over.");
            yield return null;
        }
        else {
            spr("ParrotD_smile");
            say("At least I have this cool beak now.");
            yield return null;
        }
        spr("B_idle");
        say("I'm kind of tired of PsyCard now.");
        yield return null;
        spr("A_idle");
        say("Still... I really would have liked to win that tournament...");
        yield return null;
        spr("Friend_idle");
        say("I'll order some pizza, so let's just stay up and watch TV.");
        yield return null;
        Progress.Set("Major6Result", 1);
        fadeout();
        say("");
        sleep();
    }
}
