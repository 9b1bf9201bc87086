using UnityEngine;

namespace SelbeRio.Interface.Events {
	/// <summary>
	/// Navigation event manager. Maintains and coordinates navigation events via <see cref="NavigationEventSystem"/>
	/// </summary>
	public class NavigationEventManager : MonoBehaviour {

		/// <summary>
		/// Singleton instance
		/// </summary>
		public static NavigationEventManager Instance;

		/// <summary>
		/// \cond DOXYGEN_IGNORE
		/// </summary>
		void Awake() {
			// The most recently awakened manager becomes Instance, with no check for an existing
			// one.
			Instance = this;
		}

		void OnDestroy() {
			// Destroying the manager resets the static navigation system, so its state lasts only
			// as long as this object.
			NavigationEventSystem.reset ();
		}
		/// <summary>
		/// \endcond
		/// </summary>
	}

	/// <summary>
	/// Structure holding navigation parameters. Used for Navigation Events that use <see cref="NavigationEventSystem"/>
	/// </summary>
	public class NavigationEventParams{
		
		/// <summary>
		/// The navigation event type.
		/// </summary>
		public EventType type;

		/// <summary>
		/// The navigation target name.
		/// </summary>
		public string navigationTarget;

		/// <summary>
		/// The type of the navigation target.
		/// </summary>
		public NavigationTargetType targetType;

		/// <summary>
		/// Initializes a new instance of the <see cref="NavigationEventParams"/> class.
		/// </summary>
		/// <param name="type">Event type.</param>
		/// <param name="targetType">Target type.</param>
		/// <param name="navigationTarget">Navigation target.</param>
		public NavigationEventParams(EventType type,NavigationTargetType targetType, string navigationTarget=""){
			// navigationTarget defaults to an empty string, so events that name no target still
			// carry a non-null value.
			this.type = type;
			this.navigationTarget = navigationTarget;
			this.targetType = targetType;
		}
		/// <summary>
		/// Navigation event type
		/// </summary>
		public enum EventType{
			/// <summary>
			/// The event is started.
			/// </summary>
			START,
			/// <summary>
			/// The event is completed, finished.
			/// </summary>
			COMPLETE
		}
		/// <summary>
		/// Navigation target type
		/// </summary>
		public enum NavigationTargetType{
			/// <summary>
			/// Changing the capitol. should return to capitor navigation selection
			/// </summary>
			CAPITOL,
			/// <summary>
			/// Changing the game. Should return to game navigation selection
			/// </summary>
			GAME,
			/// <summary>
			/// Changing dificulty. Should return to dificulty selection
			/// </summary>
			GAME_DIFICULTY,
			/// <summary>
			/// Changing the movie, should return to movie navigation selection
			/// </summary>
			MOVIE,
			/// <summary>
			/// Main target. main menu. some games have side navigation more complex than expected
			/// </summary>
			MAIN
		}
	}
}
