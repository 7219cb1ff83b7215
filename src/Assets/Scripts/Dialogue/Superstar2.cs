/*
 * Runs the scene before the second superstar tournament as a coroutine that yields after each
 * shown line. The greeting is picked from the KnowCoolGuy counter, and PlayedSuperstar decides
 * whether the rules are re-explained. Phoebe's and the parrot's exchange then plays, with extra
 * lines where Alf or Dee is true. The scene adds to KnowParrot and KnowCoolGuy and makes a single
 * tournament call.
 */
using System;
using System.Collections;
using UnityEngine;

public class Superstar2 : Dialogue
{
    public override IEnumerator Run()
    {
        music("LetsDoThis");
        bg("Studio");

        say("");
        yield return null;

        // The three greeting blocks are separate ifs rather than an else-if chain, but nothing
        // between them changes the counter, so exactly one runs for any value of zero or more: 0
        // gives the three first-visit lines, 1 gives the returning line, and 2 or higher gives the
        // two friendship lines. A negative value matches none of them.
        if (Progress.Int("KnowCoolGuy") == 0)
        {
            spr("CoolGuy_idle");
            say("Is this the first time you enter a tournament on the All Night PSYCARD channel?");
            yield return null;

            spr("CoolGuy_idle");
            say("I'm here almost all the time.");
            yield return null;

            spr("CoolGuy_idle");
            say("The alternative rules, being on TV... I love it!");
            yield return null;
        }

        if (Progress.Int("KnowCoolGuy") == 1)
        {
            spr("CoolGuy_idle");
            say("Hey, it's you guys again!");
            yield return null;
        }

        if (Progress.Int("KnowCoolGuy") > 1)
        {
            spr("CoolGuy_idle");
            say("Hey there! We've ran into each other a few times here now.");
            yield return null;

            spr("CoolGuy_idle");
            say("I feel like we're becoming friends.");
            yield return null;
        }

        // Explain superstars!
        if (Progress.Int("PlayedSuperstar") > 0)
        {
            // PlayedSuperstar above zero gives this single reminder; zero or below gives the same
            // three-line explanation that Superstar1 uses.
            spr("CoolGuy_idle");
            say("Tonight we're playing with SUPERSTAR rules again.");
            yield return null;
        }
        else
        {
            spr("CoolGuy_idle");
            say("Tonight we play with SUPERSTAR rules.");
            yield return null;

            spr("CoolGuy_idle");
            say("Don't worry, it's simple! Basically, stars are worth more points. A LOT more points.");
            yield return null;

            spr("CoolGuy_idle");
            say("And when a star card is drawn, the other player will know too.");
            yield return null;
        }

        // Phoebe!
        music("Strange");

        spr("Phoebe_angry");
        say("I can't believe this!");
        yield return null;

        if (Alf)
        {
            spr("A_annoyed");
            say("This girl...");
            yield return null;

            music("Strange");

            spr("Phoebe_angry");
            say("Urgh! The sick person is here too!");
            yield return null;
        }
        else if (Bee)
        {
            spr("B_smile");
            say("Phoebe, was it?");
            yield return null;
        }
        else if (Sea)
        {
            spr("C_idle");
            say("The neat-freak!");
            yield return null;
        }
        else
        {
            spr("D_idle");
            say("Eh?");
            yield return null;
        }

        // Cool guy!
        spr("CoolGuy_down");
        say("What's up, Phoebe?");
        yield return null;

        spr("Phoebe_angry");
        say("They're letting a filthy animal play now!");
        yield return null;

        if (Alf)
        {
            // This second Alf test is a plain if with no else, so only Alf gets the extra line;
            // every other case goes straight to CoolGuy.
            spr("A_annoyed");
            say("Hey...");
            yield return null;
        }

        spr("CoolGuy_eh");
        say("Oh... That.");
        yield return null;

        spr("CoolGuy_down");
        say("She's talking about the parrot. It's like a PR stunt by this company, GENEUS CORP.");
        yield return null;

        spr("CoolGuy_down");
        say("They've developed a technique to give psychic powers to anyone by genetic modification.");
        yield return null;

        spr("CoolGuy_down");
        say("They entered this parrot to show that even animals can become psychic with their method.");
        yield return null;

        spr("Phoebe_yuck");
        say("It's disgusting, that's what it is.");
        yield return null;

        spr("Parrot_idle");
        say("Squawk!");
        yield return null;

        spr("Phoebe_angry");
        say("Ack! Keep it away from me!");
        yield return null;

        spr("Parrot_idle");
        say("Become genetically enhanced at GENEUS CORP! Squawk!");
        yield return null;

        if (Dee)
        {
            // Dee is tested alone here, so this line is added to the shared sequence rather than
            // replacing any of it.
            spr("D_idle");
            say("GENEUS CORP... Huh... Maybe even I could...");
            yield return null;
        }

        // KnowCoolGuy is added after the greeting checks above, so those checks saw the value from
        // before this run; a later run of this scene or Exotic1 reads the updated value.
        Progress.Add("KnowParrot", 1);
        Progress.Add("KnowCoolGuy", 1);

        // A single call covers every path; the first two strings match the Superstar2Win and
        // Superstar2Lose class names.
        tournament("Superstar2Win", "Superstar2Lose", "-1/0 11/0 14/16 13/-1", 30, 2, 25, 5);
    }
}
