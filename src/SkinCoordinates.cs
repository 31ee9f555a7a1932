using System.Collections.Generic;

/// <summary>
/// Regions of the 512x512 minion skin, in pixels from the bottom left.
/// </summary>
public class SkinCoordinates
{
    public class Location
    {
        public int x;
        public int y;
        public int width;
        public int height;

        public Location(int x, int y, int width, int height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    // left and right arm
    public List<Location> AllArms = new List<Location> { new Location(0, 256, 128, 256), new Location(384, 256, 128, 256) };

    // chest and back
    public List<Location> AllBody = new List<Location> { new Location(128, 256, 256, 256) };

    // left and right leg
    public List<Location> AllLegs = new List<Location> { new Location(0, 0, 256, 256), new Location(256, 0, 256, 256) };
}
