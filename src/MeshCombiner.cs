using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Mesh combiner. This script will combine all the meshes and skinned mesh renderer group by materials. 
/// This will reduce the batch count depending uone the number of materials on the object.
/// </summary>
public  class MeshCombiner{


	public MeshCombiner(){}

	/// <summary>
	/// Combines the mesh.
	/// Specify root transform and using this utility it will look for the mesh renderer , skinned mesh renderer components which has single material,
	/// and combine them into multiple groups depending upon its material.
	/// This will create child labeled with the material name on which the mesh and renderer components are attached.
	/// this reduce the batch count depending upon number of unique materials attached to the object.
	/// </summary>
	/// <param name="t">The transform ref for merging, </param>
	public static void CombineMesh(Transform t)
	{
		//Get all renderers having single material
		MeshRenderer[] tempMeshRenderers;
		// Passing true also gathers renderers on inactive children.
		tempMeshRenderers = t.GetComponentsInChildren<MeshRenderer>(true);

		//Created list to store all the unique material names
		List<string> materialName = new List<string>();

		//Created dictionary to make groups using material name as key and list of mesh filter components as values
		Dictionary<string, List<MeshFilter>> meshGroup = new Dictionary<string, List<MeshFilter>>();

		//Temporary string variable for the use to filter out unique groups
		string currentMateiralName = string.Empty;

		//Loop through all the mesh renderers and make groups one by one
		foreach (MeshRenderer meshRenderer in tempMeshRenderers)
		{
			//Skip all the mesh renderers having multiple materials on single mesh
			if(meshRenderer.GetComponent<Renderer>().sharedMaterials.Length != 1)continue;
			
			currentMateiralName = string.Empty;

			// making a unique string out of all the materials attached to single mesh renderers
			foreach (Material aMateial in meshRenderer.GetComponent<Renderer>().sharedMaterials)
			{
				// With one material the key is its name plus "_", e.g. "Rock" gives "Rock_";
				// meshes whose materials share a name share a group.
				currentMateiralName +=aMateial.name+"_";
			}

			if(Debug.isDebugBuild)Debug.Log(meshRenderer.GetComponent<Renderer>().name + " " + currentMateiralName);

			//if no existing material found add it to the list
			if(!materialName.Contains(currentMateiralName))
			{
				//Adding new material Name
				materialName.Add(currentMateiralName);
			}

			//if mesh group does not contain this material add this material as the key
			if(!meshGroup.ContainsKey(currentMateiralName))
			{
				//create new mesh filter list and set all values to this
				//Mesh fliter contains actual mesh along with mesh transform

				List<MeshFilter> newMeshGroup = new List<MeshFilter>();
				// GetComponent may return null here when a renderer has no MeshFilter; that null
				// goes into the group.
				newMeshGroup.Add(meshRenderer.transform.GetComponent<MeshFilter>());
				meshGroup[currentMateiralName] = newMeshGroup;
			}
			else
			{
				//In case if material exists add the new one to the list
				List<MeshFilter> newMeshGroup = meshGroup[currentMateiralName];
				MeshFilter meshFilter = meshRenderer.transform.GetComponent<MeshFilter>();
				// Skips a filter already in the group so no mesh is merged twice.
				if(!newMeshGroup.Contains(meshFilter))
				{
					newMeshGroup.Add(meshFilter);
				}
				meshGroup[currentMateiralName] = newMeshGroup;
			}
		}

		//At this moment there are No new assinging of marerials all the possible materilas are covered

		//-----------------------------------------------------------------------------------------------

		if(Debug.isDebugBuild)Debug.Log("==============================================");

		//for each key(material) create a new child and add all the mesh filters
		foreach(string aqKey in meshGroup.Keys)
		{
			// A child already named after the key means this group was combined before, so it is
			// not merged again.
			if(t.Find(aqKey) == null)
			{
				GameObject go = new GameObject();
				go.name=aqKey;
				//This is for making the transform same  as the parent 
				go.transform.localPosition=Vector3.zero;
				// These local values are set before parenting, so they hold for the parent's frame
				// only if the child keeps world position on reparent.
				go.transform.localScale=Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				//Should be add as the child other wise mesh does not attach correctly
				go.transform.parent = t;
			
				
				MeshMerger meshMerger = go.AddComponent<MeshMerger> ();
				meshMerger.meshFilters = meshGroup[aqKey].ToArray();
				
				// Only the first filter is checked; the group's material is taken from its
				// renderer.
				if(meshMerger.meshFilters[0] != null)
				{
					//Assign materials on newly created game object using the mesh render componenet attached to the first mesh group component
					//This is because only contains single material on that mesh renderer and assigned to the mesh filter component
				   	meshMerger.materials =  meshMerger.meshFilters[0].GetComponent<Renderer>().sharedMaterials;
				   	// Merging also disables the source mesh renderers, so the group draws once
				   	// through the new child.
				   	meshMerger.merge();
				}
				else
				{
					if(Debug.isDebugBuild)Debug.LogError("Can not assign materials for mesh merger component for material group : " + aqKey);
				}
			}
			else
			{
				if(Debug.isDebugBuild)Debug.LogError("Can not add mesh merger for material : " + aqKey);
			}
		}
	}

	//Breaks mesh , this will be use full to break the skinned mesh components , this is not yet tested properly , if any one wants to use add one function to activate all mesh renderers
	//Setting function with the false and enabling the mesh renderers active by doinfg this 

	/// <summary>
	/// Breaks the mesh. This will be use full to break the skinned mesh components , this is not yet tested properly , if any one wants to use add one function to activate all renderers and setfunction with false to undo mesh merging operation.
	/// </summary>
	/// <param name="t">The transform ref for which merging is needed to be break.</param>
	public static void BreakMesh(Transform t)
	{
		// Only active children are found, since no inactive flag is passed.
		MeshMerger[] meshMerger = t.GetComponentsInChildren<MeshMerger>();
		for (int i = 0; i < meshMerger.Length; i++) {
			// Each merger re-enables its source renderers and turns off its own skinned renderer.
			meshMerger[i].seperate ();
		}
	}
}
