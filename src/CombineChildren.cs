/*
 * Merges the meshes under an object into new children named ProcessedCarMesh, one submesh per
 * distinct material. Each pass of the while loop groups submeshes by shared material until a
 * triangle budget is reached, bakes each group into one mesh, and stacks those groups as submeshes
 * of a single mesh. It then destroys the merged sources and assigns the materials in the same
 * order. A pass cut short by the budget sets count to 1, so another pass handles the remaining
 * children.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombineChildren : MonoBehaviour {
	public void ProcessMeshes (GameObject MyObj) {
		if (MyObj == null) {
			MyObj = this.gameObject;
		}
		// count starts at 1 only so the loop is entered; each pass resets it to 0.
		int count = 1;
		List<Material> uniqueMats = new List<Material> ();
		List<List<CombineInstance>> combine = new List<List<CombineInstance>> ();
		List<MeshFilter> merged = new List<MeshFilter> ();
		while (count == 1) {
			// Children are fetched again on each pass because the previous pass destroyed the
			// objects it merged and added its own combined child.
			MeshFilter[] filters = MyObj.GetComponentsInChildren<MeshFilter> ();		
			uniqueMats.Clear ();
			combine.Clear ();
			merged.Clear ();
			int TriCount = 0;
			int LastChild = 0;
			count = 0;
			for (int i = 0; i < filters.Length; i++) {
				MeshFilter filter = filters [i];
				// Meshes merged by an earlier pass stay as they are.
				if (filter.gameObject.name == "ProcessedCarMesh") {
					continue;
				}
				MeshRenderer curRenderer = filter.GetComponent <MeshRenderer> ();
				if (!curRenderer) {
					Debug.LogError ("MeshFilter does not have a coresponding MeshRenderer.");
				} else if (curRenderer.sharedMaterials.Length != filter.sharedMesh.subMeshCount) {
					Debug.LogError ("Mismatch between material count and submesh count. Is this the correct MeshRenderer?");
				} else {
					// uniqueMats[id] and combine[id] are parallel lists. With materials [A, B] and
					// A already at id 0, submesh 0 joins combine[0], while B is appended at id 1.
					for (int m = 0; m < filter.sharedMesh.subMeshCount; m++) {
						int id = 0;
						for (; id < uniqueMats.Count; id++) {
							if (uniqueMats [id] == curRenderer.sharedMaterials [m])
								break;
						}
		 
						if (id == uniqueMats.Count) {
							uniqueMats.Add (curRenderer.sharedMaterials [m]);
							combine.Add (new List<CombineInstance> ());
						}
						CombineInstance ci = new CombineInstance ();
						ci.transform = curRenderer.transform.localToWorldMatrix;
						ci.subMeshIndex = m;
						ci.mesh = filter.sharedMesh;
						// A triangle is three indices, so 300 indices add 100.
						TriCount += ci.mesh.GetTriangles (m).Length / 3;
						// Once the running total reaches 65000 triangles, setting i to 10000 ends
						// the outer loop and count = 1 requests another pass, which starts with
						// this object. An object is merged whole, and the first of a pass always is.
						if (TriCount < 65000 || merged.Count == 0 || merged.Contains (filter)) {
							combine [id].Add (ci);
							// The filter is added once per accepted submesh, so Contains lets its
							// later submeshes through.
							merged.Add (filter);
							LastChild = i;
						} else {
							count = 1;
							i = 10000;
						}
					}
				}
			}
		
			GameObject combinedMesh = new GameObject ();
			combinedMesh.name = "ProcessedCarMesh";
			combinedMesh.layer = LayerMask.NameToLayer ("Vehicle");
			combinedMesh.transform.parent = MyObj.transform;
			MeshFilter filterCombined = combinedMesh.AddComponent <MeshFilter> ();
			Mesh[] groupedMeshes = new Mesh[uniqueMats.Count];
			CombineInstance[] combinedInstancesAll = new CombineInstance[uniqueMats.Count];
			for (int nchild=0; nchild<uniqueMats.Count; nchild++){
				CombineInstance[] combinedInstancesSingle = combine [nchild].ToArray ();
				groupedMeshes[nchild] = new Mesh ();
				// Applying transforms and merging submeshes turns each group into one world-space
				// mesh.
				groupedMeshes[nchild].CombineMeshes (combinedInstancesSingle, true, true);
				combinedInstancesAll [nchild] = new CombineInstance ();
				combinedInstancesAll [nchild].mesh = groupedMeshes[nchild];
				combinedInstancesAll [nchild].subMeshIndex = 0;
			}
			filterCombined.sharedMesh = new Mesh ();
			// Keeping groups as separate submeshes makes submesh nchild line up with
			// uniqueMats[nchild], and so with the material array set below.
			filterCombined.sharedMesh.CombineMeshes (combinedInstancesAll, false, false);	

			// Source objects up to LastChild are destroyed if they were merged; skipped ones stay.
			for (int i=0; i<=LastChild; i++) {
				if (merged.Contains (filters [i])) {
					DestroyImmediate (filters [i].gameObject);
				}
			}

			MeshRenderer meshRendererCombined = combinedMesh.GetComponent <MeshRenderer> ();
			if (!meshRendererCombined) {
				meshRendererCombined = combinedMesh.AddComponent <MeshRenderer> ();
			}
			Material[] matArray = uniqueMats.ToArray ();
			meshRendererCombined.sharedMaterials = matArray; 

			matArray = meshRendererCombined.sharedMaterials;
			Material[] matArrayR = meshRendererCombined.sharedMaterials;
			// Each slot takes the first material in the array with the same shader and _Color, and
			// that material's name gets an R appended. Setting mchild2 to the length stops the
			// search at the first match.
			for (int mchild=0; mchild<matArray.Length; mchild++) {
				for (int mchild2=0; mchild2<matArrayR.Length; mchild2++) {
					if (((matArrayR [mchild2].shader == matArray [mchild].shader) && (matArrayR [mchild2].GetColor ("_Color") == matArray [mchild].GetColor ("_Color")))) {
						matArrayR[mchild2].name = matArrayR[mchild2].name + "R";
						matArray [mchild] = matArrayR [mchild2];
						mchild2 = matArrayR.Length;
					}
				}
			}	
			meshRendererCombined.sharedMaterials = matArray;
			Resources.UnloadUnusedAssets ();
		}
	}
}
