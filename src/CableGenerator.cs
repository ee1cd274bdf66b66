using System.Collections.Generic;
using UnityEngine;

public class CableGenerator : MonoBehaviour
{

    /*Cable: a prefab that has it's own position as the bottom most cable
    then add a number of extended sections into the list that make up the cable
     */
    public static Cable CreateCableWithSettingsAtPos(SocketChannelSettings channel, CableSettings cableSettings, Vector3 defaultPos) {
        List<CableSection> sectionList = new List<CableSection>();

        GameObject cableObject = new GameObject();
        Cable createdCable = cableObject.AddComponent<Cable>();
        createdCable.channel = channel;
        cableObject.transform.position = defaultPos;
        cableObject.name = "GeneratedCable_" + cableSettings.cableName;

        // With heightOfSection 0.5, the first section sits 0.25 above the cable object.
        defaultPos = defaultPos + new Vector3(0, cableSettings.heightOfSection/2, 0);//Top of the main cable for convenient attachment

        //We want to generate a line rendere to the Gameobject representing the cable too!
        LineRenderer renderer = createdCable.gameObject.AddComponent<LineRenderer>();
        createdCable.lineRenderer = renderer;
        renderer.startWidth = 0.3f;
        renderer.endWidth = 0.3f;

        //And set the number of sections based on how many sections we need to render.
        renderer.positionCount = cableSettings.numberOfSections; 
        renderer.material = channel.channelCableMaterial;

        for (int i = 0; i < cableSettings.numberOfSections; i++)
        {
            //Create every segment in this loop
            
            GameObject templatePrefab = cableSettings.sectionPrefab;

            // A null prefab creates no sections; terminalSection then stays null and the AddForce
            // below throws.
            if (templatePrefab != null)
            {
				/*We temporarily deactivate the template, instantiate it, and reactivate it,
				 so the copy is not set up before it has been positioned and connected.*/

                templatePrefab.SetActive(false);
                GameObject newSection = GameObject.Instantiate(templatePrefab);
                templatePrefab.SetActive(true);

				newSection.transform.SetParent(cableObject.transform);
				// The prefab must carry a CableSection with joint, sectionBody and meshRenderer
				// set.
				CableSection section = newSection.GetComponent<CableSection>();

                //Make sure to add section Body to the list!
                sectionList.Add(section);

				section.meshRenderer.enabled = false;//Hide the section sphere, the line renderer draws the cable.

				//As we are spawning them, make sure to spawn them on top of each other
				float heightOfSection = cableSettings.heightOfSection;
                // Section i sits i times heightOfSection above the first, so with 0.5 the fourth
                // is 1.5 higher.
                newSection.transform.position = defaultPos + new Vector3(0, i* heightOfSection, 0);
                if (i > 0)
                {                    
                    //Connect the last sections body's joint to this body.
                    section.joint.connectedBody = sectionList[i - 1].sectionBody;
                }
                else {
					//first one should remain locked
					section.sectionBody.isKinematic = true;
                }

                if (i == (cableSettings.numberOfSections - 1)) {
                    //Last section here, Mark it as the terminal so it is easier to reference
                    section.isTerminal = true;
                    createdCable.terminalSection = section;

                    //Add another component to the terminal grab area sphere for the interaction
                    CableGrabSphere interactDetect = section.gameObject.AddComponent<CableGrabSphere>();
                    interactDetect.generateColliderWithRadius(cableSettings.grabSphereRadius);
                    // The layer is looked up by name; the layer must exist for the click masks in
                    // CursorBehaviour to hit it.
                    interactDetect.gameObject.layer = LayerMask.NameToLayer("CableGrabSphere");
                    interactDetect.parentCable = createdCable;
				}
				// Even-indexed sections, including the first, ignore gravity.
				if (i % 2 == 0)
				{
					section.sectionBody.useGravity = false;
				}

				createdCable.cableSections = sectionList;
                section.gameObject.SetActive(true);
            }
        }

		createdCable.isActive = true;

		createdCable.UpdateLineRendererPositions();

		// A push of at most 0.1 per axis on the terminal, so cables don't all start hanging
		// perfectly still.
		createdCable.terminalSection.sectionBody.AddForce(new Vector3(Random.Range(0f,0.1f), Random.Range(0f, 0.1f), Random.Range(0f, 0.1f)));
        return createdCable;
    }
}
