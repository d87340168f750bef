using UnityEngine;

/// <summary>
/// Holds only data for a road piece; it has no behaviour of its own.
/// </summary>
public class roadSpecs : MonoBehaviour {
	
	public float[] rendererActivatePercent;
	
	// this array stores all path marker to path marker lengths,
	// it is being used to calculate arrival percentage
	public float[] markerToMarkerDist;
	public float[] markerPercentage;
	
	// this array stores all path marker to path marker lengths for the cart path
	public float[] markerToMarkerCartDist;
	
	public float roadBlockTotalLength;
	
	public int[] pathTargetSlope;
	public int[] pathTargetCartSlope;
	
}//end class
