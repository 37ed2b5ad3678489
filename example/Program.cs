// The engine host's part: builds the scenes, loads "Home", and turns each typed line into a button press,
// driving or time (see Game.Do).
using System;

Game.Boot();
for (string line; (line = Console.ReadLine()) != null;)
{
    try
    {
        Game.Do(line);
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e.Message);
    }
}
