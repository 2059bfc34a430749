/*
 * A contract whose Draw method takes no arguments and returns a list of meshes.
 */
using System.Collections.Generic;

namespace geniikw.DataRenderer2D
{
    public interface IMeshDrawer
    {
        List<IMesh> Draw();
    }
}
