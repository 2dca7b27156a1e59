// Plays the host's part: loads args[0], runs the plug-in on it and saves the result to args[1] as PNG.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using VPPlugin;

class Program
{
    static int Main(string[] args)
    {
        string message;
        Image result = new MyPlugin().OutPlugin(Image.FromFile(args[0]), out message);
        Console.WriteLine(message);
        if (result == null)
            return 1;
        result.Save(args[1], ImageFormat.Png);
        return 0;
    }
}
