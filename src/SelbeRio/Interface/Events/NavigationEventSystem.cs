using SelbeRio.Interface.Navigation;

namespace SelbeRio.Interface.Events
{
	/// <summary>
	/// Carries out navigation events; reset with its <see cref="NavigationEventManager"/>.
	/// </summary>
	public class NavigationEventSystem
	{
		private static NavigationEventSystem instance;

		public static NavigationEventSystem getInstance()
		{
			if (instance == null)
			{
				instance = new NavigationEventSystem();
			}
			return instance;
		}

		public static void reset()
		{
			instance = null;
		}

		/// <summary>
		/// A movie start with a pending MovieConfig opens the "Movie" scene, which plays it.
		/// </summary>
		public void dispatchNavivigationStartEvent(NavigationEventParams parms)
		{
			if (parms.type == NavigationEventParams.EventType.START
				&& parms.targetType == NavigationEventParams.NavigationTargetType.MOVIE
				&& MovieConfig.Exists())
			{
				Navigator.getInstance().LoadLevel("Movie");
			}
		}
	}
}
