/*
 * A mesh contract that exposes a Vertex array and an int array for triangles.
 */
namespace geniikw.DataRenderer2D
{
    public interface IMesh
    {
        Vertex[] Vertices { get; }
        int[] Triangles { get; }
    }
}
