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
            public Vector3 inTangent;
            public Vector3 outTangent;
            public float width;
        }

        /// <summary>Two neighbouring points, a segment of the line.</summary>
        public struct LinePair
        {
            public Point start;
            public Point end;
        }

        /// <summary>Three neighbouring points, a joint of the line.</summary>
        public struct Triple
        {
            public Point previous;
            public Point current;
            public Point next;
        }

        /// <summary>The points pushed since the last Clear, in order.</summary>
        public List<Point> points = new List<Point>();

        public void Clear()
        {
            points.Clear();
        }

        public void Push(Vector3 position, Vector3 inTangent, Vector3 outTangent, float width)
        {
            points.Add(new Point
            {
                position = position,
                inTangent = inTangent,
                outTangent = outTangent,
                width = width
            });
        }
    }

    /// <summary>A mesh vertex of the drawn line.</summary>
    public struct Vertex
    {
        public Vector3 position;
    }
}
