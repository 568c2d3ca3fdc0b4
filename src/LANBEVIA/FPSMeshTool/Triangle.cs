/*
 * Holds the three vertex indices of a triangle in a three-element array, readable as v1 to v3 or
 * by index.
 */
namespace LANBEVIA.FPSMeshTool
{
    public class Triangle
    {
        public int[] verts = new int[3];

        public Triangle()
        {
            this.verts[0] = this.verts[2] = this.verts[1] = 0;
        }
        public Triangle(int a, int b, int c)
        {
            v1 = a;
            v2 = b;
            v3 = c;
        }
        /// <summary>
        /// If v has fewer than index + 3 entries the vertices stay 0; with index 3, v needs at
        /// least 6 entries and v[3], v[4], v[5] are read.
        /// </summary>
        public Triangle(int[] v, int index = 0)
        {
            if(v.Length >= index + 3)
            {
                v1 = v[index];
                v2 = v[index + 1];
                v3 = v[index + 2];
            }
        }

        public int v1
        {
            get { return this.verts[0]; }
            set { this.verts[0] = value; }
        }
        public int v2
        {
            get { return this.verts[1]; }
            set { this.verts[1] = value; }
        }
        public int v3
        {
            get { return this.verts[2]; }
            set { this.verts[2] = value; }
        }
        /// <summary>
        /// An index outside 0 to 2 throws from the underlying array.
        /// </summary>
        public int this[int i]
        {
            get { return this.verts[i]; }
            set { this.verts[i] = value; }
        }
    }
}
