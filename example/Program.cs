// Starts the game: loads the laboratory and reads one command a line until the input ends or the game quits.
using System;

var host = new Host();
string line;
while (!host.Quit && (line = Console.ReadLine()) != null)
{
    Console.Write(host.Handle(line));
}
