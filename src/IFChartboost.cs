/*
 * Component whose only method, Awake, is empty, so it does no work.
 */
using UnityEngine;


[AddComponentMenu("Scripts/Ads/IF Chartboost")]
public class IfChartboost : MonoBehaviour
{

	void Awake()
	{

    }	
}
