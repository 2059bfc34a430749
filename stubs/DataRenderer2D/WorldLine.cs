// Stand-in for geniikw's DataRenderer2D WorldLine (a line drawn in world space): a component that
// holds its Spline and draws nothing.
using UnityEngine;

namespace geniikw.DataRenderer2D
{
    public class WorldLine : MonoBehaviour
    {
        public Spline line = new Spline();
    }
}
