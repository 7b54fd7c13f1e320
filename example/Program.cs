// The game's start: builds the scene (Game) and plays the engine's part from commands typed on
// standard input: tap X Y, wait SECONDS, click NAME, show, quit.
using System;
using System.Globalization;

var game = new Game();
for (string line; (line = Console.ReadLine()) != null;) {
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    float[] numbers = new float[words.Length];
    bool numeric = true;
    for (int i = 1; i < words.Length; i++) {
        numeric &= float.TryParse(words[i], CultureInfo.InvariantCulture, out numbers[i]);
    }
    switch (words.Length == 0 ? "" : words[0]) {
        case "":
            break;
        case "quit":
            return;
        case "tap" when words.Length == 3 && numeric:
            game.Tap(numbers[1], numbers[2]);
            break;
        case "wait" when words.Length == 2 && numeric:
            game.Wait(numbers[1]);
            break;
        case "click" when words.Length == 2 && game.buttons.ContainsKey(words[1]):
            game.Click(words[1]);
            break;
        case "show":
            Console.Write(game.Show());
            break;
        default:
            Console.WriteLine("not understood: " + line);
            break;
    }
}
