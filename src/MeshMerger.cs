using UnityEngine;

/// <summary>
/// Mesh merger. This script will combine all the meshes and skinned mesh renderer components and store them in single mesh , this gives the combined mesh with a single material 
/// The transform / renderer components effect on mesh is lost once they are combined.
/// </summary>

public class MeshMerger : MonoBehaviour
{
	/// <summary>
	/// An empty array makes merge look up every MeshFilter below this object.
	/// </summary>
	public MeshFilter [] meshFilters;
	public Material [] materials = null;

	SkinnedMeshRenderer smr;

	/// <summary>
	/// Merge the meshes.
	/// If mesh filter count becomes 0  , mesh filter component lookup will happen automatically . 
	/// This will create combined mesh inside game object passed  , this will use the first material of given materials and assign it to the output gameobject.
	/// 
	/// This will combine mesh , vertices , tangents , normals , uv's , boneweights and triangles but wont do skin mesh effects , so ideally this is no use 
	/// if the mesh is deformable.
	/// However you can apply this mesh merge on a particular portion of the model and combine all the parts in to single on and leave the other parts as it is.
	/// (A deformable character is not ideally use full for this method . )
	/// the transform /renderer(skinned mesh/ mesh) components component cut down once it is combined.
	/// </summary>
	public void merge() 
	{
		//If mesh filters are not added from outside please do the lookup
		if (meshFilters.Length == 0) {
			// Searches this object and its children, which includes any filter added here earlier.
			Component[] meshfilters = GetComponentsInChildren (typeof(MeshFilter));
			meshFilters = new MeshFilter[meshfilters.Length];
			int i = 0;
			foreach (Component aFilter in meshfilters) {
				meshFilters [i++] = (MeshFilter)aFilter;
			}
	   }


		//Get the total vertex count
		int totalVertexCount = 0;
		int totalNormalCount = 0;
		int totalTrianglesCount = 0;
		int totalUVCount = 0;
		int totalTangentsCount = 0;

		//Loop through the mesh filter and store all the counts in the variable.
		//This will ensure the total count for the vertex , triangles , normals etc..
		foreach (MeshFilter aFilter in meshFilters)
		{
			// Reading .mesh makes a per-object mesh instance for each filter.
			totalVertexCount +=aFilter.mesh.vertices.Length;
			totalNormalCount +=aFilter.mesh.normals.Length;

			totalTrianglesCount +=aFilter.mesh.triangles.Length ;
			totalUVCount +=aFilter.mesh.uv.Length ;
			totalTangentsCount +=aFilter.mesh.tangents.Length ;

			//Assign materials
			if(materials == null)
			materials =aFilter.gameObject.GetComponent<Renderer>().sharedMaterials;
		}

		//Create base array to store the desired values for the each existing components
		//This arrays need to be in the desired structure before sending them to the skinned mesh renders.
		Vector3[] combinedVectices = new Vector3[totalVertexCount];
		Vector3[] combinedNormals = new Vector3[totalNormalCount > 0 ? totalVertexCount : 0];
		Vector4[] combinedTangents = new Vector4 [totalTangentsCount > 0 ? totalVertexCount : 0];
		
		// One bone per source filter, so each source keeps its transform as the bone that drives
		// its vertices.
		Transform[] bones = new Transform [meshFilters.Length];
		Matrix4x4[] bindPoses = new Matrix4x4[ meshFilters.Length ];
		BoneWeight[] boneWeights = new BoneWeight[ totalVertexCount];
		int[] combinedtriangles =  new int[totalTrianglesCount];
		Vector2[] combinedUV = new Vector2[totalUVCount > 0 ? totalVertexCount : 0];

		//assign them in object to store the actual data
		int vertexIndex = 0;
		int normalIndex = 0;
		int triangleIndex = 0;
		int boneIndex = 0;

		int uvIndex = 0;
		int tangentIndex = 0;

		//loop through the mesh filters and load the desired data.
		foreach (MeshFilter aFilter in meshFilters) 
		{
			// Keep per-vertex attributes aligned with the vertices of this mesh.
			normalIndex = uvIndex = tangentIndex = vertexIndex;
			//Triangles need to calculated according to the previous total vertex count only.
			foreach (int aTri in aFilter.mesh.triangles) {
				// Indices are shifted by the vertices already copied; with a first mesh of 24
				// vertices, index 0 of the second becomes 24.
				combinedtriangles [triangleIndex++] = aTri + vertexIndex;
			}

			//Calculate bones for the animation and skining happens only for the deformable mesh.
			//This needs to be passed properly as the bone effect should be calculated , otherwise for the deforamable mesh it wont work 
			bones [boneIndex] = aFilter.transform;
			// An identity bind pose, so each vertex is placed in bone space by its source
			// transform.
			bindPoses [boneIndex] = Matrix4x4.identity;

			foreach (Vector3 aVertex in aFilter.mesh.vertices) {
				// Every vertex is tied fully to the single bone of its own source mesh.
				boneWeights [vertexIndex].weight0 = 1;
				boneWeights [vertexIndex].boneIndex0 = boneIndex; 
				combinedVectices [vertexIndex++] = aVertex;
			}

			foreach (Vector3 aNormal in aFilter.mesh.normals) {
				combinedNormals [normalIndex++] = aNormal; 
			}

			foreach (Vector2 aUV in aFilter.mesh.uv) {
				combinedUV [uvIndex++] = aUV; 
			}

			foreach (Vector4 aTangent in aFilter.mesh.tangents) {
				combinedTangents [tangentIndex++] = aTangent; 
			}

			boneIndex++;

			//Disable mesh renderer , DullMeshes are no more needs these mesh renderers now
			MeshRenderer meshRender = aFilter.gameObject.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
			// Source renderers are hidden, not destroyed, so seperate can show them again.
			if(meshRender)
			meshRender.enabled = false;

		}

		//Create new mesh that is going to be the output of this merger
		Mesh mesh = new Mesh();
		mesh.name = gameObject.name;
		mesh.vertices = combinedVectices;
		mesh.normals = combinedNormals;
		mesh.tangents = combinedTangents;
		mesh.boneWeights = boneWeights;
		mesh.uv = combinedUV;
		// Triangles are set after vertices, since the mesh checks indices against the vertex count
		// already set.
		mesh.triangles = combinedtriangles;
		mesh.bindposes = bindPoses;
		
		//Write new skinned mesh renderer component to the existing gameobject and assign all the passed values to this.
		// A merge after seperate reuses the renderer the first merge added and shows it again.
		smr = gameObject.GetComponent<SkinnedMeshRenderer>();
		if(smr == null)
			smr = gameObject.AddComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;		
		smr.enabled = true;
		smr.sharedMesh = mesh; 
		smr.bones = bones;
		// Always updating keeps the bounds right as bones move, at extra cost each frame.
		smr.updateWhenOffscreen = true;

		// Apply the materials (should match the order of you calling CombineInstance.Create)
		gameObject.GetComponent<Renderer>().sharedMaterials = materials;
		//This is optional if the mesh uses the light prob do activate this

		gameObject.GetComponent<Renderer>().useLightProbes = true;
	}

	/// <summary>
	/// Seperate this mesh.
	/// Calls this to get all the old mesh renderers active and disable the sharedMesh in the mesh filter group
	/// </summary>
	public void seperate(){
		foreach (MeshFilter aFilter in meshFilters) {
			MeshRenderer meshRender = aFilter.gameObject.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
			if(meshRender != null)
				meshRender.enabled=true;
		}
		// smr is only set by merge, so this must follow a merge on the same object.
		smr.enabled = false;
	}
}
