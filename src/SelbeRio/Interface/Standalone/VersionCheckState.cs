/*
 * Result values for a version check, passed to its completion handlers.
 */
namespace SelbeRio.Interface.Standalone
{
	public enum VersionCheckState
	{
		OK,
		NEWER_ON_SERVER,
		ERROR
	}
}
