using System;
using System.IO;

// The host: loads the scene, then plays it from commands typed one a line until end of input.
// Profiles are kept in ThongTin.txt in the folder given as the first argument, else the current one.
Canh_DK canh = new Canh_DK(args.Length > 0 ? args[0] : Directory.GetCurrentDirectory());
Console.WriteLine("Commands: new NAME, pick N, save, stats, add suc|nhanh|theluc|nangluong, drag X Y, release,");
Console.WriteLine("attack down, attack up, auto, maps, map N, run SECONDS, show");
string dong;
while ((dong = Console.ReadLine()) != null)
{
    try
    {
        canh.Lenh(dong);
    }
    catch (Exception e)
    {
        // As the Unity player does, an error is reported and play goes on.
        Console.WriteLine("Error: " + e.Message);
    }
}
