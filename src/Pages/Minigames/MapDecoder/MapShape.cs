/*
 * Stores which cells of a Width by Height grid are walkable, in one flat bool array. It is built
 * by one of two factories: a square grid where every cell is walkable, or a grid parsed from text
 * lines where 'o' marks a walkable cell. The setters are private, so cells cannot change after
 * creation.
 */
namespace Pages.Minigames.MapDecoder
{
    public class MapShape
    {
        private readonly bool[] _walkablePoints;
        public readonly int Width;
        public readonly int Height;

        private MapShape(int width, int height)
        {
            Width = width;
            Height = height;
            _walkablePoints = new bool[width * height];
        }

        public bool this[int x, int y]
        {
            // Row-major index: with Width 4, cell (1, 2) is element 2*4+1 = 9. The only bounds
            // check is the array's own.
            get { return _walkablePoints[(y * Width) + x]; }
            private set { _walkablePoints[(y * Width) + x] = value; }
        }

        public bool this[MapPosition position]
        {
            get { return this[position.X, position.Y]; }
            private set { this[position.X, position.Y] = value; }
        }

        public static MapShape CreateFullyWalkable(int size)
        {
            var mapShape = new MapShape(size, size);

            for (int i = 0; i < size; i++)
            {
                for (int j = 0; j < size; j++)
                {
                    mapShape[i, j] = true;
                }
            }

            return mapShape;
        }

        public static MapShape CreateFromText(string text)
        {
            var lines = text.Split('\n');
            var width = lines[0].Length;
            var height = lines.Length;
            var mapShape = new MapShape(width, height);

            for (var x = 0; x < width; x++)
            {
                for (var y = 0; y < height; y++)
                {
                    // Text rows are read bottom-up, so y grows upward: with 3 lines, y 0 reads the
                    // last line and y 2 the first. Width comes from the first line, so every line
                    // must be at least that long.
                    mapShape[x, y] = (lines[height - y - 1][x] == 'o');
                }
            }

            return mapShape;
        }
    }
}
