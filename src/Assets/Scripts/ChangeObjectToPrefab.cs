/*
 * Edit-mode tool: setting doIt replaces each listed Transform with a prefab instance at the same
 * pose, parented here and named after the prefab, then clears doIt. With no list, Start gathers
 * children carrying Tree.
 */
using System.Linq;
using UnityEngine;
[ExecuteInEditMode]
public class ChangeObjectToPrefab : MonoBehaviour
{
	public Transform[] objects;
	public Object prefab; 
	public bool doIt;
	void Start()
	{
		if(objects == null || objects.Length == 0)
			objects = GetComponentsInChildren<Tree>().Select(ob => ob.GetComponent<Transform>()).ToArray();
	}
	
	void Update()
    {
		if(doIt)
		{
			for(int i = 0; i < objects.Length; i++)
			{
				Transform cube = objects[i];
				GameObject gb = Instantiate(prefab, cube.position, cube.rotation) as GameObject;
				gb.name = prefab.name;
                        gb.transform.parent = transform; 
				
				DestroyImmediate(objects[i].gameObject);
				objects[i] = gb.transform;
			}
			doIt = false;
		}
	}
}
