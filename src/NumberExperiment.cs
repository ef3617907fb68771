using UnityEngine;

/// <summary>
/// A number the game could tune through an experiment service. There is none here, so Activate
/// takes the scene's default.
/// </summary>
public class NumberExperiment : MonoBehaviour {
	/// <summary>
	/// The variant in play; reports goals reached under it.
	/// </summary>
	public class ExperimentVariant
	{
		private string experimentName;
		
		public ExperimentVariant(string experimentName)
		{
			this.experimentName = experimentName;
		}
		
		public void TrackGoal(string goal, int value)
		{
			Analytics.LogEvent(experimentName, "goal:" + goal, "value:" + value);
		}
	}
	
	public string experimentName;
	public float defaultValue;
	
	private float value;
	
	public float Value {
		get {
			return value;
		}
	}
	
	public ExperimentVariant Variant { get; private set; }
	
	public void Activate()
	{
		value = defaultValue;
		Variant = new ExperimentVariant(experimentName);
		Debug.Log("EXPERIMENT: " + experimentName + " = " + value);
	}
}
