/*
 * Shapes used for the 3D layout's starting node depths.
 */
namespace IxvoTran.Layout.Layout3D;

#pragma warning disable CS1591

public enum Surface
{
  Sphere = 0,
  Cone = 1,
  Cylinder = 2,
  Unspecified = 3
}
