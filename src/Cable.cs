using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Draws a hanging cable through its sections' positions and holds the terminal section that the
/// player grabs.
/// </summary>
public class Cable : MonoBehaviour
{
	[ReadOnly]
	public SocketChannelSettings channel;

	//The sections that make up the cable - this would be used for light and rendering it.
	[ReadOnly]
	public List<CableSection> cableSections;
	[ReadOnly]
	public CableSection terminalSection;

	[ReadOnly]
	public LineRenderer lineRenderer;

	public bool isActive;

	private void LateUpdate()
	{
		UpdateLineRendererPositions();
	}

	/// <summary>
	/// The loop assumes positionCount equals cableSections.Count, which CableGenerator sets to
	/// numberOfSections.
	/// </summary>
	public void UpdateLineRendererPositions() {
		if (isActive)
		{
			for (int i = 0; i < cableSections.Count; i++)
			{
				lineRenderer.SetPosition(i, cableSections[i].transform.position);
			}
		}
	}
}
