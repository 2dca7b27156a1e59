/*
 * Runs MyPlugin.OutPlugin on 6x6 bitmaps that Step builds with one sharp step, then reads pixels
 * back from the same bitmap, because the plug-in draws into the image it is given. The tests cover
 * edge marking, the rejection of an indexed format, and where the edge cut-off falls.
 */
using System.Drawing;
using System.Drawing.Imaging;
using VPPlugin;
using Xunit;

public class MyPluginTests
{
    // 6x6 grey bitmap whose pixels from index 3 on (columns, or rows when acrossY) get r, g, b added.
    static Bitmap Step(int r, int g, int b, bool acrossY)
    {
        // The ARGB format lets SetPixel work here and lets the test see the plug-in's transparent
        // output.
        var bitmap = new Bitmap(6, 6, PixelFormat.Format32bppArgb);
        for (int x = 0; x < 6; x++)
            for (int y = 0; y < 6; y++)
                bitmap.SetPixel(x, y, (acrossY ? y : x) < 3 ? Color.FromArgb(100, 100, 100) : Color.FromArgb(100 + r, 100 + g, 100 + b));
        return bitmap;
    }

    [Fact]
    public void MarksEdgesInThePassedImage()
    {
        Bitmap image = Step(155, 155, 155, false);
        string message;
        Image result = new MyPlugin().OutPlugin(image, out message);
        Assert.Same(image, result);
        Assert.Equal("Операция выполнена", message);
        // The step lies between columns 2 and 3, so the pixels on both sides of it turn black,
        // while x=1 and x=4, away from the step, become fully transparent.
        Assert.Equal(Color.Black.ToArgb(), image.GetPixel(2, 2).ToArgb());
        Assert.Equal(Color.Black.ToArgb(), image.GetPixel(3, 2).ToArgb());
        Assert.Equal(0, image.GetPixel(1, 2).A);
        Assert.Equal(0, image.GetPixel(4, 2).A);
        // The outer rows and columns keep their input colours: (2,0) stays grey, and (3,5) and
        // (5,2) stay 255 white.
        Assert.Equal(Color.FromArgb(100, 100, 100).ToArgb(), image.GetPixel(2, 0).ToArgb());
        Assert.Equal(Color.White.ToArgb(), image.GetPixel(3, 5).ToArgb());
        Assert.Equal(Color.White.ToArgb(), image.GetPixel(5, 2).ToArgb());
    }

    [Fact]
    public void AbortsOnIndexedImage()
    {
        string message;
        Assert.Null(new MyPlugin().OutPlugin(new Bitmap(6, 6, PixelFormat.Format8bppIndexed), out message));
        Assert.Equal("Операция прервана", message);
    }

    // A step of 32 gives a gradient magnitude of exactly 128, a step of 33 one of 132.
    [Theory]
    [InlineData(32, 32, 32, false, false)]
    [InlineData(33, 0, 0, false, true)]
    [InlineData(0, 33, 0, true, true)]
    [InlineData(0, 0, 33, false, true)]
    public void CutOffIsStrictAndOneChannelSuffices(int r, int g, int b, bool acrossY, bool edge)
    {
        Bitmap image = Step(r, g, b, acrossY);
        string message;
        new MyPlugin().OutPlugin(image, out message);
        // Pixel (2,2) touches the step, so it turns black only when the step's gradient passes the
        // cut-off.
        Assert.Equal(edge, image.GetPixel(2, 2).ToArgb() == Color.Black.ToArgb());
    }
}
