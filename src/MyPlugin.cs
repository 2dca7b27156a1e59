/*
 * Marks edges in a bitmap with a 3x3 Sobel operator applied separately to red, green and blue. The
 * channels are copied into arrays first. Each inner pixel then gets horizontal and vertical
 * gradient sums per channel, and the pixel is set to black or transparent in the same image object
 * that was passed in.
 */
using System.Drawing;

namespace VPPlugin
{
    public class MyPlugin
    {
        public MyPlugin() { }
        public Image OutPlugin(Image argImage, out string argMessage)
        {
            // The cast points at argImage itself, so every SetPixel changes the caller's image.
            // An Image that is not a Bitmap makes the cast throw.
            Bitmap image = (Bitmap)argImage;
            int width = image.Width;
            int height = image.Height;
            int[,] GX = {
                {-1, 0, 1},
                {-2, 0, 2},
                {-1, 0, 1} };

            int[,] GY = {
                {1, 2, 1},
                {0, 0, 0},
                {-1, -2, -1} };

            // The channels are cached before any writes because later pixels would otherwise read
            // neighbours that were already turned black or transparent.
            int[,] Red = new int[width, height];
            int[,] Green = new int[width, height];
            int[,] Blue = new int[width, height];

            // This is compared with squared gradient magnitudes to avoid a square root, so the
            // magnitude cut-off is 128. Example: a red step from 0 to 255 across a vertical
            // boundary gives gx0 = (1+2+1)·255 = 1020 and 1020² far above 16384, so the pixel
            // turns black.
            int Threshold = 128 * 128;

            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    Red[x, y] = image.GetPixel(x, y).R;
                    Green[x, y] = image.GetPixel(x, y).G;
                    Blue[x, y] = image.GetPixel(x, y).B;
                }
            }

            int gx0 = 0;
            int gx1 = 0;
            int gx2 = 0;
            int gy0 = 0;
            int gy1 = 0;
            int gy2 = 0;

            int r0 = 0;
            int r1 = 0;
            int r2 = 0;

            // Skipping the outer ring keeps x±1 and y±1 in range, and border pixels keep their
            // original colour.
            for (int x = 1; x < image.Width - 1; ++x)
            {
                for (int y = 1; y < image.Height - 1; ++y)
                {
                    gx0 = 0;
                    gx1 = 0;
                    gx2 = 0;
                    gy0 = 0;
                    gy1 = 0;
                    gy2 = 0;

                    r0 = 0;
                    r1 = 0;
                    r2 = 0;

                    // i is the vertical offset and picks the kernel row. j is the horizontal
                    // offset and picks the column.
                    for (int i = -1; i < 2; ++i)
                    {
                        for (int j = -1; j < 2; ++j)
                        {
                            r0 = Red[x + j, y + i];
                            gx0 = gx0 + GX[i + 1, j + 1] * r0;
                            gy0 = gy0 + GY[i + 1, j + 1] * r0;

                            r1 = Green[x + j, y + i];
                            gx1 = gx1 + GX[i + 1, j + 1] * r1;
                            gy1 = gy1 + GY[i + 1, j + 1] * r1;

                            r2 = Blue[x + j, y + i];
                            gx2 = gx2 + GX[i + 1, j + 1] * r2;
                            gy2 = gy2 + GY[i + 1, j + 1] * r2;
                        }


                    }

                    try
                    {
                        // A pixel counts as an edge if any single channel exceeds the threshold.
                        if (gx0 * gx0 + gy0 * gy0 > Threshold || gx1 * gx1 + gy1 * gy1 > Threshold || gx2 * gx2 + gy2 * gy2 > Threshold)
                            image.SetPixel(x, y, Color.Black);
                        else
                            image.SetPixel(x, y, Color.Transparent);

                    }
                    catch
                    {
                        // This runs if SetPixel throws, for example on an indexed pixel format.
                        // Pixels already written stay changed.
                        argMessage = "Операция прервана";
                        return null;
                    }


                }
            }

            argMessage = "Операция выполнена";
            return image;
        }

    }
}
