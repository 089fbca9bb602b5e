/*
 * Enums for winding orientation, the lone DTSweep algorithm, and triangulation input modes.
 */
using Poly2Tri;
namespace Poly2Tri {
    public enum Orientation {
        CW,
        CCW,
        Collinear
    }
    public enum TriangulationAlgorithm {
        DTSweep
    }
    public enum TriangulationMode {
        Unconstrained,
        Constrained,
        Polygon
    }
}
