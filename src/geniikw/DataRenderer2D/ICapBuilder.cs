/*
 * A contract that builds a list of meshes from a Spline line pair and an end flag.
 */
using System.Collections.Generic;

namespace geniikw.DataRenderer2D
{
    public interface ICapBuilder
    {
        List<IMesh> Build(Spline.LinePair pair, bool isEnd);
    }
}
