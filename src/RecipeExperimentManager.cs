using UnityEngine;

/// <summary>
/// The recipe set of a station; MasterDatabase waits until it has started.
/// </summary>
public class RecipeExperimentManager : MonoBehaviour {
	public bool DidInit { get; private set; }
	
	void Start()
	{
		DidInit = true;
	}
}
