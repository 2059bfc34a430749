/*
 * A contract that builds a list of meshes from a Spline triple.
 */
using System.Collections.Generic;

namespace geniikw.DataRenderer2D
{
    public interface IJointBuilder
    {
        List<IMesh> Build(Spline.Triple triple);
    }
}
