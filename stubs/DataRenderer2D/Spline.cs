// Stand-in for geniikw's DataRenderer2D line data (Spline, Spline.LinePair, Spline.Triple, Vertex):
// it keeps the points pushed and draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace geniikw.DataRenderer2D
{
    [System.Serializable]
    public class Spline
    {
        [System.Serializable]
        public struct Point
        {
            public Vector3 position;
        }

        /// <summary>Two neighbouring points, a segment of the line.</summary>
        public struct LinePair { }

        /// <summary>Three neighbouring points, a joint of the line.</summary>
        public struct Triple { }

        /// <summary>The points pushed since the last Clear, in order.</summary>
        public List<Point> points = new List<Point>();

        public void Clear()
        {
            points.Clear();
        }

        public void Push(Vector3 position, Vector3 inTangent, Vector3 outTangent, float width)
        {
            points.Add(new Point { position = position });
        }
    }

    /// <summary>A mesh vertex of the drawn line.</summary>
    public struct Vertex { }
}
