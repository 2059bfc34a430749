/*
 * A contract that builds a list of meshes from a Spline line pair, with a resettable counter.
 */
using System.Collections.Generic;

namespace geniikw.DataRenderer2D
{
    public interface IBezierBuilder
    {
        List<IMesh> Build(Spline.LinePair pair);
        void ResetCounter();
    }
}
