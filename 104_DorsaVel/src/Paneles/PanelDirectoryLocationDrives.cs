/*
 * Three drive kinds with implicit values from zero, so AmazonS3 is the enum's default value.
 */
namespace DorsaVel.Paneles
{
  public enum PanelDirectoryLocationDrives
  {
    AmazonS3,
    GitHub,
    Local
  }
}
