// The start: builds the scene, then runs one typed command a line until input ends, printing what
// a player would see after each.
using System;

var scene = new SchoolScene();
string line;
while ((line = Console.ReadLine()) != null)
{
    if (line.Trim() == "") continue;
    scene.Run(line);
    Console.WriteLine(scene.Status());
}
