/*
 * Designer-created asset describing one cable type: its name, section material and prefab, section
 * count and height, and end grab-sphere radius.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Haywires/CableSettings")]
public class CableSettings : ScriptableObject
{
    [Header("Cable Settings")] 
    public string cableName;
    public Material sectionMaterial;
    public GameObject sectionPrefab;
    
    [Header("Cable Length Settings")]
    public int numberOfSections;
    public float heightOfSection;

    [Header("End GrabSphere")] 
    public float grabSphereRadius;
}
