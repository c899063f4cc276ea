// The host's part: starts the game and takes a player's typed input, one command a line, from
// the keyboard or a piped file.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

const string Help = @"commands:
  click NAME [N]        tap the (N-th) active button of that name
  tap X Y Z             tap at a world point
  drag X Y Z X2 Y2 Z2   drag from one world point to another
  twist X Y Z DEGREES   turn two fingers around a world point, counter-clockwise
  move SX SY            hold the pointer down at a screen point
  release SX SY         let the pointer go at a screen point
  wait SECONDS          let time pass
  show                  show the screen
  help                  this list
  quit                  leave";

Player.Start();
Console.WriteLine("Base planner. Type help for the commands.");
string line;
while (!Host.quitRequested && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0 || words[0].StartsWith("#")) continue;
    float N(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
    Vector3 At(int i) => new Vector3(N(i), N(i + 1), N(i + 2));
    try
    {
        switch (words[0])
        {
            case "click":
                if (!Player.Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 1)) Console.WriteLine("no button " + words[1]);
                break;
            case "tap": Player.Tap(At(1)); break;
            case "drag": Player.Drag(At(1), At(4)); break;
            case "twist": Player.Twist(At(1), N(4)); break;
            case "move": Player.Press(new Vector2(N(1), N(2))); break;
            case "release": Player.Release(new Vector2(N(1), N(2))); break;
            case "wait": Player.Wait(N(1)); break;
            case "show": Console.Write(Player.Screen()); break;
            case "quit": Host.quitRequested = true; break;
            default: Console.WriteLine(Help); break;
        }
    }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
    {
        Console.WriteLine("? " + line + "\n" + Help);
    }
}
