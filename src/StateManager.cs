using System.Collections.Generic;

public abstract class StateManager
{

	/// <summary>
	/// Destroys all behaviours associated with the provided Trackable.
	/// </summary>
	/// <param name="trackable">The Trackable whose associated behaviours should be destroyed.</param>
	/// <param name="destroyGameObjects">Whether the GameObjects to which the behaviours are attached should also be destroyed.</param>
	public abstract void DestroyTrackableBehavioursForTrackable(Trackable trackable, 
	                                                            bool destroyGameObjects = true);


	/// <summary>
	/// Returns the currently active trackable behaviours.
	/// </summary>
	/// <returns>Currently active Trackable behaviours.</returns>
	public abstract IEnumerable<TrackableBehaviour> GetActiveTrackableBehaviours();


	/// <summary>
	/// Returns the SmartTerrainManager object (if it exists).
	/// </summary>
	/// <returns>A SmartTerrainManager object.</returns>
	public abstract SmartTerrainManager GetSmartTerrainManager();


	/// <summary>
	/// Returns the current Trackable behaviours.
	/// </summary>
	/// <returns>TrackableBehaviours.</returns>
	public abstract IEnumerable<TrackableBehaviour> GetTrackableBehaviours();


	/// <summary>
	/// Returns the WordManager object (if it exists).
	/// </summary>
	/// <returns>A WordManager object.</returns>
	public abstract WordManager GetWordManager();

 

}
