// Stand-in for Erosion Brush's Matrix, CoordRect and Coord (namespace ErosionBrushPlugin), which its Noise uses:
// a grid of floats over a rect, indexed [x, z].
namespace ErosionBrushPlugin
{
    public struct Coord
    {
        public int x, z;

        public Coord(int x, int z)
        {
            this.x = x;
            this.z = z;
        }
    }

    public struct CoordRect
    {
        public Coord offset, size;

        public CoordRect(int offsetX, int offsetZ, int sizeX, int sizeZ)
        {
            offset = new Coord(offsetX, offsetZ);
            size = new Coord(sizeX, sizeZ);
        }

        public Coord Min => offset;
        public Coord Max => new Coord(offset.x + size.x, offset.z + size.z);
    }

    public class Matrix
    {
        public CoordRect rect;
        readonly float[] array;

        public Matrix(CoordRect rect)
        {
            this.rect = rect;
            array = new float[rect.size.x * rect.size.z];
        }

        public float this[int x, int z]
        {
            get => array[(z - rect.offset.z) * rect.size.x + x - rect.offset.x];
            set => array[(z - rect.offset.z) * rect.size.x + x - rect.offset.x] = value;
        }
    }
}
