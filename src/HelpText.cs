/*
 * Holds the help texts for the menu. They sit in a static dictionary, filled once by the static
 * constructor the first time HelpText is touched, plus a credits string. MenuItemObject.Init looks
 * up itemHelpRecord as a key here and shows a help icon only when the key exists. Sequences such
 * as ^c followed by four hex digits are inline colour markup for the text mesh, the same kind of
 * markup MenuItemObject adds for disabled items and the typing cursor.
 */
using System.Collections.Generic;

public class HelpText {

    /// <summary>
    /// Keys are looked up exactly as written, with the default case-sensitive comparer, so a record
    /// name must match a key here letter for letter, including spaces and case.
    /// </summary>
    public static Dictionary<string, string> menuHelp;

    /// <summary>
    /// Written with colour markup and line breaks for direct display in a text mesh.
    /// </summary>
    public const string CREDITS = "Created by: ^cFF0FJohn \"Dev\" Doe\n^cFFFFMusic by: ^c0F0FJane \"Composer\" Roe\n\n^cFFFFFruit/Gem photos licensed from istockphoto.com\n^cFFFFSpace photos by NASA (Public Domain)\n\n^cFFFFVisit ^cF77Fwww.game.example\n^cFFFFContact: ^c97FFcontact@studio.example\n\n^cFFFFTesters: tester1, tester2, tester3";

    static HelpText() {
        // Dictionary.Add throws on a duplicate key. Inside a static constructor, that would make
        // HelpText unusable for the rest of the run, so every key below must be unique.
        menuHelp = new Dictionary<string, string>();

        menuHelp.Add("TEST", "Help text that is being written for some reason like this but not like this or something like that.");

        menuHelp.Add("ABOUT", "CardMatch 3D is a card matching memory game with various variations to the rules.\n" +
            "The main principle of the game is that you have to find as many matching cards as possible by flipping them without an error. To win, you have to score more points than your opponents. You can play either against computer or other players locally or over the internet.\n" +
            "The game also offers power ups, power downs and customizable rules which add twist to the gameplay and shake up the rules for more fun!");

        menuHelp.Add("SHADOWS", "Determines whether to render real-time shadows or not. Enabling them significantly increases performance requirements, especially on mobile devices. If you have powerful device, you can try turning them off, but if the game is not running smoothly, disable them.");


        menuHelp.Add("MOTION BLUR", "Enables the motion blur effect, which blurs moving objects, achieving more natural look. It can however have strong impact on performace, so if you're experiecing slow framerates, try disabling it.");

        menuHelp.Add("DECORATIONS", "Allows you to disable interactive elements in the environment that float around the cards and react to them  being flipped or collected. If you find this too distracting, you can turn them off using this option.");

        menuHelp.Add("CARD SELECT SOUND", "Each time you highlight a different card a sound is played to give you better feedback and better precision when selecting card to flip. However if you dislike this, you can disable it here.");

        menuHelp.Add("PLAY ONLINE", "Play with your friends or random people all over the world! O");

        menuHelp.Add("THEME", "Pick one of four available themes to change the visuals of the game to your liking!\nYou can customize the card images, interactive environments and music with sounds!");

        menuHelp.Add("POWER", "Each time you flip a card, there's a chance a random card will light up ^cFF0Fyellow ^cFFFFor ^c08FFblue^cFFFF. By flipping this card, you'll pick up power-up or power-down.\n\n^cFF0FPower-Ups ^cFFFFgive you various advantages, but never show up on a matching card. If you remember the matching card, you have to choose between picking a power-up that might help you next round and taking the pair, but if you're clueless, it's a good idea to grab it!\n\n^c08FFPower-Downs ^cFFFFpunish you for taking them, but they have 50\u00A0% chance of appearing on a matching card. You have to decide between risking and taking the possible matching card and getting a disadvantage or leaving it and giving your opponent a hint so he can take the pair for himself.");

        menuHelp.Add("AI_SKILL", "Determines how good will the AI (CPU) player be and thus adjusts the difficulty of the game.\nRanges from level 1 (completely forgetfull) to level 100 (perfect memory). If the game is too difficult, just lower the AI skill a bit and if it's too easy, raise it a bit to make it more challenging!");

        menuHelp.Add("PLAYER VS CPU", "Classic game - you against an artificial intelligence opponent, finding pairs of cards. Whoever collects more, wins. It's that simple :)");

        menuHelp.Add("PLAYER VS PLAYER", "Play with your friends locally! Up to 4 players can play classic game - whoever finds most pairs of cards, wins.");

        menuHelp.Add("TIME ATTACK", "In this mode, you play alone. No opponents. Just you, cards and a timer clock. The goal of this mode is to collect all the cards in as little time as possible, beating your previous records and records of fellow players.");

        menuHelp.Add("SPECIAL MODES", "Pick a predefined set of game rules that give the card matching game a different spin and tease your memory in different ways!");

        menuHelp.Add("CUSTOM GAME", "Configure your own set of game rules to your liking, to change the style of the gameplay.");

        menuHelp.Add("LOAD RULES PRESET", "This will load a rules preset and return you back to custom game menu. You can either leave the settings as they are or customize them to your liking, using the preset as base.");

        menuHelp.Add("CARD PAIRS", "Determines how many unique pictures will be available in the game field. The more pairs there are, the longer will the game take, but it will also be more balanced and less prone to finding a pair by pure chance.");

        menuHelp.Add("CARDS IN PAIR", "Determines how many identical cards are players required to find.\nChanging this has dramatic effect on gameplay, requiring you to remember more positions without getting it wrong.");

        // A ^c sequence highlights "Tip:", and the following ^cFFFF restores the colour for the
        // rest of the text.
        menuHelp.Add("PLAYER TYPE", "Allows you to configure whether the player is local, artificial intelligence or online (requires you to setup a server) for each player.\n\nYou can create your own mix, for example two local players against two artificial opponents, or online game with AI players.\n\n^cF00FTip: ^cFFFFIf you don't set any players to Local and at least some to Online, you can host an online game for others without participating in it itself (only observing).");

        menuHelp.Add("NICK", "It is recommended that you type your nickname if you are going to play online, so other players can recognize you.");

        menuHelp.Add("FIND OPEN GAME", "This will begin search for any open games and automatically join when one is available. If you wish to join a specific server use the Join Private Game option instead. If you can't find any open game, you can start one of your own!");

        menuHelp.Add("JOIN PRIVATE GAME", "Allows you to connect to a specific server by its name. This allows you to play with your friends.");

        menuHelp.Add("HOST ONLINE GAME", "Launch your own server to which other players can join. You can either start a public server, which any players can join to or private one for your friends.");


        menuHelp.Add("FACEBOOK GAME", "Start your own game and invite your friends! By default the server is private, but you can make it public, so people who don't know its name and who weren't invited can join freely as well.");

        menuHelp.Add("JOIN SERVERNAME", "You need to input unique server name to which you want to join. You can obtain his name from the person who started the server, make sure you didn't make any typos or typed extra characters, otherwise you won't be able to join.");



        menuHelp.Add("PRIVATE SERVER", "If the server is made private, only players knowing its name will be able to join. Otherwise random players can join using the Find Open Game option.");

        menuHelp.Add("SERVER NAME", "The name of your server. If you're starting a private server, only players who know the exact name of your server will be able to join.");

        // This key names a warning state rather than a menu label.
        menuHelp.Add("TOO MANY CARDS", "The custom game configuration results in more than 100 cards in the game field. While this is technically supported, it is not recommended as the game might be too difficult to play or control and on weaker devices the framerate might drop below acceptable level.");

        menuHelp.Add("MIXED CARDS", "Randomizes number of cards in each pair, ranging from 2 to maximum set in Cards In Pair.\n\nFor example if you set maximum to 4, you will have to find 4 identical cards for some pictures, 3 for some others and 2 for the rest, without knowing in advance how many you need.\n\nThis adds unique twist to the gameplay, pushes your memory and forces you to strategize a bit more.");

        menuHelp.Add("CAMERA MOVEMENT", "Determines the strengh of the \"floating\" effect for the camera. Setting to 0 will completely disable it.");

        menuHelp.Add("FLIP SPEED", "Increasing this value will speed up the card flipping animation.");

        // The remaining keys match the names of preset game modes. Each description has to stay
        // consistent with the rule values that preset sets in GameMode.
        menuHelp.Add("CLASSIC", "Classic memory game mode - find two same cards, collect them, repeat for as many pairs as possible, win!");
        menuHelp.Add("2 OR 3", "Do you need to find two same cards or three? In this mode you don't know!\nThis mode can give you some unexpected surprises: You'll find two same cards and it asks you for a third one!");
        menuHelp.Add("TRIPLES", "Instead of finding two same cards, you'll always have to find three. Can you take the challenge and push your memory a little bit more than usual?");
        menuHelp.Add("CARD MIX", "The numbers of same cards vary from pair to pair! Some have just two same cards, some require you to find five same cards and you don't know in advance how manyyou need to find! It's a challenging game mode for experienced players.");
        menuHelp.Add("FIRST TAKES ALL", "There are just two different cards, but you have to find eight idential cards without making a single mistake to take them all! On the bright side once you get the first pair, the second one is a cinch! This mode will stretch your memory with its different gameplay, requiring you to remember more positions at once!");
        menuHelp.Add("LUCKY PAIR", "This mode has just three different pairs. One with two idential cards, one with 15 and one somewhere in the middle! You'll have to strategize and try to find the pair with less cards first, unless you want to remember 15 cards at once!");
    }
}
