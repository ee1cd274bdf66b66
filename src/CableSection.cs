/*
 * Holds references to one cable section's joint, rigidbody and renderer.
 */
using UnityEngine;


public class CableSection : MonoBehaviour
{
	public bool isTerminal;
	public ConfigurableJoint joint;
	public Rigidbody sectionBody;
	public MeshRenderer meshRenderer;

}
