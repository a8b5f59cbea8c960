/*
 * Steps a material's UV offset through a 2 by 2 grid of texture cells, moving to the next cell
 * each second and wrapping after the last one.
 */
using UnityEngine;

public class uvScroll : MonoBehaviour {
	private int			m_nTattosX			= 2;
	private int			m_nTattosY			= 2;
	private int			m_cTexWidth			= 256;
 	private int			m_cTexHeight		= 256;
	private Mesh		m_pMesh;
	private Material	m_pMaterial;
	private int			m_iIterator;
	private float		m_fElpasedTime;

	// Use this for initialization
	void Start () 
	{
		MeshFilter	pMeshFilter = (MeshFilter)gameObject.GetComponent(typeof(MeshFilter));
		m_pMesh		= pMeshFilter.mesh;
		m_pMaterial	= pMeshFilter.GetComponent<Renderer>().material;
	}
	
	// Update is called once per frame
	void Update () 
	{
		m_fElpasedTime += Time.deltaTime;
		
		if(m_fElpasedTime>1.0f){
			// Resetting to zero drops any time beyond one second, so steps drift slightly later
			// than whole seconds.
			m_fElpasedTime = 0.0f;
			
			m_iIterator++;
			// The index runs from 0 to 3. For example, 3 gives column 1 and row 1, which is an
			// offset of (0.5, 0.5).
			m_iIterator %= (m_nTattosX * m_nTattosY);
			
			int iColumn = m_iIterator % m_nTattosX;
			int iRow	= m_iIterator / m_nTattosX;
	
			// The texture size cancels out, leaving 1 / m_nTattosX, here 0.5 of UV space per cell.
			float fWidth	= (float)m_cTexWidth / (float)m_nTattosX / (float)m_cTexWidth;
			float fHeight	= (float)m_cTexHeight / (float)m_nTattosY / (float)m_cTexHeight;
			
			float fXPos		= iColumn*fWidth;
			float fYPos		= iRow*fHeight;
			
			if(Debug.isDebugBuild){
				Debug.Log("row, col " + fWidth + ", " + fHeight );
			}
			// These calls only have an effect if the material's shader declares properties with
			// these names.
			m_pMaterial.SetFloat("_UVOffSetY",fYPos);
			m_pMaterial.SetFloat("_UVOffSetX",fXPos);		
		}
	}
}
